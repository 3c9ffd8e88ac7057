using UnityEngine;
using System.Collections.Generic;

// A list of item views under this object, one copy of itemView per item.
public class BaseItemListView : MonoBehaviour
{
	// Inactive template view with a BaseItemView component.
	public GameObject itemView;
	public List<BaseItemView> baseItemViewList = new List<BaseItemView>();
	public ItemAdapter adapter;

	void Awake()
	{
		adapter = new ItemAdapter(this);
	}

	public class ItemAdapter
	{
		BaseItemListView listView;

		public ItemAdapter(BaseItemListView p_listView)
		{
			listView = p_listView;
		}

		public void Reset()
		{
			foreach (BaseItemView view in listView.baseItemViewList)
				Destroy(view.gameObject);
			listView.baseItemViewList.Clear();
		}

		public void Populate(List<BaseItem> items)
		{
			foreach (BaseItem item in items)
			{
				GameObject go = (GameObject)Instantiate(listView.itemView);
				go.transform.parent = listView.transform;
				go.SetActive(true);
				BaseItemView view = go.GetComponent<BaseItemView>();
				view.Setup(item);
				listView.baseItemViewList.Add(view);
			}
		}
	}
}
