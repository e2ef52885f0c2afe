/*
 * Bobs the first child of this object between distanceVertical above and below its starting local
 * height at speedVertical units per second. While rising it spins by deltaRotate per second, and
 * while falling it spins the opposite way.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour
{
	bool verticalDirection;
	float targetUpPosition;
	float targetDownPosition;
	Transform m_transformTaget;

	public float speedVertical = 1f;
	public float distanceVertical = 10.0f;
	public Vector3 deltaRotate;

	void Awake()
	{
		m_transformTaget = transform.GetChild(0);
	}

	void Start()
	{
		Vector3 T = m_transformTaget.localPosition;
		targetUpPosition = T.y + distanceVertical;
		targetDownPosition = T.y - distanceVertical;
	}


	void Update()
	{
		// verticalDirection starts false, so the child moves down first. The direction flips once
		// MoveTowards lands exactly on a bound.
		if (verticalDirection)
		{
			Vector3 T = m_transformTaget.localPosition;
			T.y = Mathf.MoveTowards(T.y, targetUpPosition, Time.deltaTime * speedVertical);
			m_transformTaget.localPosition = T;

			if (T.y >= targetUpPosition)
				verticalDirection = false;

			m_transformTaget.Rotate(deltaRotate * Time.deltaTime);
		}
		else
		{
			Vector3 T = m_transformTaget.localPosition;
			T.y = Mathf.MoveTowards(T.y, targetDownPosition, Time.deltaTime * speedVertical);
			m_transformTaget.localPosition = T;

			if (T.y <= targetDownPosition)
				verticalDirection = true;

			m_transformTaget.Rotate(-deltaRotate * Time.deltaTime);
		}
	}
}
