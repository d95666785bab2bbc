/*
 * Adapter contract for a list view: item count, row height, item creation, content filling, and a
 * click callback taking the clicked ListItem.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SimpleFileBrowser
{
	public delegate void OnItemClickedHandler( ListItem item );

	public interface IListViewAdapter
	{
		OnItemClickedHandler OnItemClicked { get; set; }

		int Count { get; }
		float ItemHeight { get; }

		ListItem CreateItem();
		void SetItemContent( ListItem item );
	}
}
