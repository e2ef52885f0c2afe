/*
 * On enable, shows current experience over the next level's threshold from PlayerLevels, with the
 * index capped at 98; at level 5 the divisor is PlayerLevels[6].
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCurExp : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	void OnEnable()
	{
		var textExperience = GetComponent<Text>();
		var currentLevel = AchievementsManager.CurrentLvl;
		currentLevel = System.Math.Min(currentLevel + 1, 98);
		textExperience.text = "" + CharParameters.inst.Expirence + "/" + AchievementsManager.PlayerLevels[currentLevel];
	}
}
