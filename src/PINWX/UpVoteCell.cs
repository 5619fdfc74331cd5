using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using EldeBex;
using Prinovio;

namespace PINWX
{
	/// <summary>
	/// One row of the likes list. Its children "Item0", "Item1", ... each show one like, and the
	/// "New" child of an item marks a like not seen yet. Items beyond the row's likes are hidden.
	/// </summary>
	public class UpVoteCell : TableViewCell
	{
		public void setItemDatas(List<RPCMessageUpvoteItemData> itemDatas)
		{
			for (int i = 0; ; i++)
			{
				Transform item = transform.Find("Item" + i);
				if (item == null)
				{
					break;
				}
				bool used = itemDatas != null && i < itemDatas.Count;
				item.gameObject.SetActive(used);
				Transform newMark = item.Find("New");
				if (newMark != null)
				{
					newMark.gameObject.SetActive(used && itemDatas[i].isnew);
				}
			}
		}

		/// <summary>
		/// Pops the new-like marks in each time the row scrolls into view.
		/// </summary>
		public void NotifyBecameVisible()
		{
			for (int i = 0; ; i++)
			{
				Transform item = transform.Find("Item" + i);
				if (item == null)
				{
					break;
				}
				Transform newMark = item.Find("New");
				if (newMark != null && newMark.gameObject.activeSelf)
				{
					newMark.localScale = Vector3.zero;
					newMark.DOScale(1.0f, 0.3f);
				}
			}
		}
	}
}
