/*
 * Subscribes to Shop.onBuySuccess while enabled and reacts to each purchase: the five gold ids add
 * the bought count to achievements, the two ad ids disable banner or interstitial ads for a week,
 * and every purchase is logged.
 */
using UnityEngine;

public class ShopListener : MonoBehaviour {

	protected virtual void OnEnable() {
		Shop.onBuySuccess += OnBuySuccess;
	}

	protected virtual void OnDisable() {
		Shop.onBuySuccess -= OnBuySuccess;
	}

	protected virtual void OnDestroy() {
		// Removing a handler that is already detached does nothing, so this repeat after OnDisable
		// is harmless.
		Shop.onBuySuccess -= OnBuySuccess;
	}

	protected virtual void OnBuySuccess(ShopItem item) {
		// Ids match exactly and case-sensitively.
		switch (item.id) {
			case "Gold1":
				AchievementsManager.AddGold (item.buyCount);
				break;
			case "Gold2":
				AchievementsManager.AddGold (item.buyCount);
				break;
			case "Gold3":
				AchievementsManager.AddGold (item.buyCount);
				break;
			case "Gold4":
				AchievementsManager.AddGold (item.buyCount);
				break;
			case "Gold5":
				AchievementsManager.AddGold (item.buyCount);
				break;
			case "RemoveBannerAdsWeek":
				AdsManager.Instance.DisableAds (AdsManager.AdType.Banner, AdsManager.PeriodType.Week);
				break;
			case "RemoveInterstitialAdsWeek":
				AdsManager.Instance.DisableAds (AdsManager.AdType.Interstitial, AdsManager.PeriodType.Week);
				break;
		}

		// Unmatched ids fall through to this log.
		print (string.Format ("[ShopListener] Was bought {0} {1}. Current count of {1} - {2} / {3}", 
			item.buyCount, item.name, item.CurrentCount, item.maxCount));
	}

}
