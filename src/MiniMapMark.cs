using UnityEngine;

/// <summary>
/// A mark above its target, seen by the map camera; it keeps its own height.
/// </summary>
public class MiniMapMark : MonoBehaviour {

	public Transform target;

	void LateUpdate () {
		if (target)
			transform.position = new Vector3 (target.position.x, transform.position.y, target.position.z);
	}
}
