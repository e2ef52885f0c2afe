using UnityEngine;
using UnityEngine.UI;

public class TextCurMoney : MonoBehaviour
{
	Text txt;

	// Use this for initialization
	void Start()
	{
		txt = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update()
	{
		// Rewritten every frame so purchases show at once.
		txt.text = "" + CharParameters.inst.Money;
	}
}
