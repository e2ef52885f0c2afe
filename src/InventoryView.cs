/*
 * While sorting is on, every timeUpdate seconds this reorders the children by the integer in each
 * descendant Text, largest first. It does so by setting the sibling index of each Text's parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryView : MonoBehaviour
{
	public bool sorting = false;
	public float timeUpdate = 0.1f;
	float timeSorting = 0.0f;

	struct Data
	{
		public int intValue;
		public Transform transform;
	}

	List<Data> listData = new List<Data>();

	void Update()
	{
		if (sorting)
		{
			timeSorting += Time.deltaTime;

			if (timeSorting >= timeUpdate)
			{
				timeSorting = 0.0f;

				listData.Clear();

				UnityEngine.UI.Text[] texts = GetComponentsInChildren<UnityEngine.UI.Text>();

				foreach (UnityEngine.UI.Text t in texts)
				{
					Data go;

					go = new Data();
					// Every Text under this object must hold an integer; otherwise int.Parse
					// throws and this pass reorders nothing.
					go.intValue = int.Parse(t.text);
					go.transform = t.transform.parent;

					listData.Add(go);
				}

				// Bubble sort, descending: counts 3, 7, 5 end as 7, 5, 3.
				for (int i = 0; i < listData.Count; i++)
				{
					for (int j = 0; j < listData.Count - i - 1; j++)
					{
						if (listData[j].intValue < listData[j + 1].intValue)
						{
							Data temp = listData[j];
							listData[j] = listData[j + 1];
							listData[j + 1] = temp;
						}
					}
				}

				for (int i = 0; i < listData.Count; i++)
				{
					listData[i].transform.SetSiblingIndex(i);
				}

			}
		}
	}
}
