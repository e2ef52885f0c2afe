/*
 * Runs a timed quest in which time counts down every frame, and on expiry the quest reports
 * failure to GTAQuestSystem and destroys itself. Completed reports the given outcome once. On
 * success it also grants gold and any XP, and shows an ending comic stretched over the user panel.
 */
using UnityEngine;

public class BaseQuest : MonoBehaviour {

	public int enames;
	public int gold;
	public int xp;
	public string name = "test";
	public string descr = "test";
	public string ending_text = "test";
	public Sprite icon;
	public Transform endingComix; 

	public float time = 100.0f;
	float startTime;
	bool ended;

	void Start () {
		startTime = time;

	}

	void Update () {
		// startTime holds the initial time, so a quest whose time starts at zero or less never
		// times out.
		if (startTime > 0){ 
			time -= Time.deltaTime;
			if (time < 0){
				GTAQuestSystem.inst.QuestCompletedInter (false);
				Destroy (gameObject);
			} 
		}
	}


	public void Completed(bool vol){
		// A quest ends once, though it is destroyed only at the end of the frame.
		if (ended)
			return;
		ended = true;
		GTAQuestSystem.inst.QuestCompletedInter (vol);
		Destroy (gameObject);
		if (vol) {
			AchievementsManager.AddGold (gold);
			if (xp > 0)
				AchievementsManager.AddXP (xp);
			if (endingComix) {
				Transform t = Instantiate (endingComix);
				t.SetParent (GameMenu.Instance.userPanel.transform);
				t.GetComponent<RectTransform> ().localScale = Vector3.one;
				t.GetComponent<RectTransform> ().offsetMax = Vector2.zero;
				t.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
			}
		}
	}

	void Work(){}
}
