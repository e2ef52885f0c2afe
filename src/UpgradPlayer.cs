/*
 * Four button handlers, one per stat, share one pattern: a count of +1 buys a tenth of a stat
 * point for one upgrade point, and -1 refunds it. Each class keeps a static spent counter that its
 * plus and minus buttons share and that is zeroed when TextCurExpPoints is enabled.
 * TextCurExpPoints.inst must be set before any click, because SetVol refreshes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamsEditHealth : MonoBehaviour
{
	public int count = 1;
	public static int spent;

	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => { Click(); });
	}

	/// <summary>
	/// A count of -1 reverses all three changes: the stat drops by 0.1, the points rise by one and
	/// spent falls by one.
	/// </summary>
	void SetVol()
	{
		CharParameters.inst.Max_health += count / 10.0f;
		CharParameters.inst.ExpirencePoints -= count;
		spent += count;

		TextCurExpPoints.inst.UpdVol();
	}

	void Click()
	{
		// Spending needs at least one point left; a count other than 1 or -1 does nothing.
		if (count == 1 && CharParameters.inst.ExpirencePoints > 0)
		{
			SetVol();
		}
		// A refund is allowed only while points spent on this stat since the panel opened remain;
		// with exp_zapas 5 and 3 left, all on this stat, two can be undone.
		if (count == -1 && TextCurExpPoints.exp_zapas - CharParameters.inst.ExpirencePoints > 0 && spent > 0)
		{
			SetVol();
		}
	}
}

public class ParamsEditSpeed : MonoBehaviour
{
	public int count = 1;
	public static int spent;

	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => { Click(); });
	}

	void SetVol()
	{
		CharParameters.inst.Max_speed += count / 10.0f;
		CharParameters.inst.ExpirencePoints -= count;
		spent += count;

		TextCurExpPoints.inst.UpdVol();
	}

	void Click()
	{
		if (count == 1 && CharParameters.inst.ExpirencePoints > 0)
		{
			SetVol();
		}
		// Same refund rule as for health: points must have been spent since the panel opened, and
		// spent on this stat must be positive.
		if (count == -1 && TextCurExpPoints.exp_zapas - CharParameters.inst.ExpirencePoints > 0 && spent > 0)
		{
			SetVol();
		}
	}
}

public class ParamsEditStamina : MonoBehaviour
{
	public int count = 1;
	public static int spent;

	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => { Click(); });
	}

	void SetVol()
	{
		CharParameters.inst.Max_stamina += count / 10.0f;
		CharParameters.inst.ExpirencePoints -= count;
		spent += count;

		TextCurExpPoints.inst.UpdVol();
	}

	void Click()
	{
		if (count == 1 && CharParameters.inst.ExpirencePoints > 0)
		{
			SetVol();
		}
		if (count == -1 && TextCurExpPoints.exp_zapas - CharParameters.inst.ExpirencePoints > 0 && spent > 0)
		{
			SetVol();
		}
	}
}

public class ParamsEditStrangth : MonoBehaviour
{
	public int count = 1;
	public static int spent;

	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => { Click(); });
	}

	void SetVol()
	{
		CharParameters.inst.Max_strangth += count / 10.0f;
		CharParameters.inst.ExpirencePoints -= count;
		spent += count;

		TextCurExpPoints.inst.UpdVol();
	}

	void Click()
	{
		if (count == 1 && CharParameters.inst.ExpirencePoints > 0)
		{
			SetVol();
		}
		if (count == -1 && TextCurExpPoints.exp_zapas - CharParameters.inst.ExpirencePoints > 0 && spent > 0)
		{
			SetVol();
		}
	}
}
