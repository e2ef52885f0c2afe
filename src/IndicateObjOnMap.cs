/*
 * On enable, this object claims the first MiniMapMark that has no target, and it frees that mark
 * on disable. If no mark is free, none is used.
 */
using UnityEngine;

public class IndicateObjOnMap : MonoBehaviour {
	
	MiniMapMark mark;
	public MiniMapMark Mark{get{return mark;}}

	void OnEnable(){
		SetMarks ();
	}

	void OnDisable(){
		if (mark)
			mark.target = null;
	}

	void SetMarks(){
		MiniMapMark[] marks = FindObjectsOfType<MiniMapMark> ();
		foreach (MiniMapMark m in marks	) {
			if (m.target == null) {
				m.target = transform;
				mark = m;
				return;
			}
		}
	}
}
