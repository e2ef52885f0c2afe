// Stand-in for the ad service: it keeps until when each ad type is off.
using System;
using System.Collections.Generic;

public class AdsManager
{
    public enum AdType { Banner, Interstitial }
    public enum PeriodType { Week }

    public static readonly AdsManager Instance = new AdsManager();
    public readonly Dictionary<AdType, DateTime> disabledUntil = new Dictionary<AdType, DateTime>();

    public void DisableAds(AdType type, PeriodType period)
    {
        disabledUntil[type] = DateTime.Now.AddDays(7);
    }
}
