using UnityEngine;
using UnityEngine.UI;

public class ImageCurExp : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	void OnEnable()
	{
		var cl = AchievementsManager.CurrentLvl;
		// The next level is capped at 98 and the current one at 97, so the last level shows a full bar.
		cl = System.Math.Min (cl + 1, 98);

		var maxExperience = AchievementsManager.PlayerLevels[cl];
		cl = AchievementsManager.CurrentLvl;
		cl = System.Math.Min (cl, 97);
		var minExperience = AchievementsManager.PlayerLevels[cl];

		var expBar = GetComponent<Image>();
		// Fraction of progress between the current level's threshold and the next one.
		expBar.fillAmount = (float)(CharParameters.inst.Expirence - minExperience) / (maxExperience - minExperience);
	}
}
