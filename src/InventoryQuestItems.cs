/*
 * Keeps a list of quest items, each paired with a UI object cloned from goEmpty that shows the
 * item's sprite and its count in a child Text. Items are found by id with a linear search that
 * takes the first match. AddItem does not check for duplicates, so a repeated id hides the later
 * entry. A missing id logs an error, and GetCountFromItem then returns 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryQuestItems : MonoBehaviour
{
	public class ItemData
	{
		public int id;
		public Sprite item;
		public int count;
		public GameObject goItem;

		public ItemData(Sprite item, int count, GameObject goItem)
		{
			this.item = item;
			this.count = count;
			this.goItem = goItem;
		}
	}

	public GameObject goEmpty;
	public List<ItemData> listItems = new List<ItemData>();

	public void AddItem(int id, Sprite item, int count)
	{
		GameObject go = Instantiate(goEmpty);
		go.GetComponentInChildren<UnityEngine.UI.Text>().text = count.ToString();
		go.GetComponent<UnityEngine.UI.Image>().sprite = item;
		// The id is set after construction because the constructor does not take it.
		ItemData data = new ItemData(item, count, go);
		data.id = id;
		listItems.Add(data);
	}

	public void RemoveItem(int id)
	{
		int index = -1;
		for (int i = 0; i < listItems.Count; i++)
		{
			if (listItems[i].id == id)
			{
				index = i;
				break;
			}
		}

		if (index >= 0)
		{
			// Destroys the UI clone before removing the entry, so no icon is left behind.
			Destroy(listItems[index].goItem);
			listItems.RemoveAt(index);
		}
		else
		{
			Debug.LogError("Not Finding item id: " + id);
		}
	}

	public void ChangeCount(int id, int newCount)
	{
		int index = -1;
		for (int i = 0; i < listItems.Count; i++)
		{
			if (listItems[i].id == id)
			{
				index = i;
				break;
			}
		}

		if (index >= 0)
		{
			listItems[index].count = newCount;
			listItems[index].goItem.GetComponentInChildren<UnityEngine.UI.Text>().text = newCount.ToString();
		}
		else
		{
			Debug.LogError("Not Finding item id: " + id);
		}
	}

	public int GetCountFromItem(int id)
	{
		int index = -1;
		for (int i = 0; i < listItems.Count; i++)
		{
			if (listItems[i].id == id)
			{
				index = i;
				break;
			}
		}

		if (index >= 0)
		{
			return listItems[index].count;
		}
		else
		{
			Debug.LogError("Not Finding item id: " + id);
		}

		return 0;
	}
}
