/*
 * Builds an index bar from a letter string. CreateAZBar loads the bar prefab, sizes it,
 * instantiates one toggle item per character laid out left to right, then subscribes to each
 * item's change event. Item events are re-raised as OnAZItemChanged, and ChangeToItem selects an
 * item from code. OnDestroy unsubscribes from the items held in itemList.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SWAZBar : MonoBehaviour
{
	#region PUBLIC_VARIABLES
	public int count;
	public float width;
	public float gap;
	public float itemWidth;
	public char[] letters;
	public ArrayList itemList;

	public RectTransform rect;
	#endregion

	#region EVENT
	// Declare the event.	
	public event OnItemChangedHandler OnAZItemChanged;
	#endregion

	/// <summary>
	/// Create new AZBar instance.
	/// </summary>
	/// <returns>The AZB ar.</returns>
	/// <param name="letterString"> letterString.</param>
	/// <param name="itemWidth">Item width.</param>
	/// <param name="minGap">Minimum gap.</param>
	/// <param name="maxWidth"> max width.</param>
	public static SWAZBar CreateAZBar(string letterString, float maxWidth = 1000f, float itemWidth = 50f, float minGap = 6)
	{
		// A null or empty string becomes a single "#" item, so count is never zero and the width
		// divisions below stay defined.
		if (string.IsNullOrEmpty (letterString)) {
			letterString = "#";
		}

		GameObject azBarPrefab = Resources.Load<GameObject>("UIPrefab/AZBar/AZBar");
		if (azBarPrefab != null) {
			GameObject azBarGO = GameObject.Instantiate (azBarPrefab);

			SWAZBar azBar = azBarGO.GetComponent<SWAZBar> ();

			azBar.rect = azBarGO.GetComponent<RectTransform>();

			azBar.letters = letterString.ToCharArray ();
			azBar.count = azBar.letters.Length;
			// Example: "ABCD" with the defaults gives itemWidth min(50, 250)=50 and width
			// min(1000, 200)=200. Thirty letters give itemWidth about 33.3 and width 1000.
			azBar.itemWidth = Mathf.Min (itemWidth, maxWidth / azBar.count);
			azBar.width = Mathf.Min (maxWidth, itemWidth * azBar.count);
			
			azBar.gap = minGap;
			// Width never exceeds itemWidth times count, so the quotient is zero or negative and
			// the gap clamps to 0. For "ABCD" it is min(6, 0/3)=0. With a single item the gap
			// stays minGap.
			if (azBar.count > 1) {
				azBar.gap = Mathf.Min (minGap, (azBar.width - itemWidth * azBar.count) / (azBar.count - 1));
				azBar.gap = Mathf.Max (azBar.gap, 0f);
			}

			azBar.rect.sizeDelta = new Vector2 (azBar.width, azBar.rect.sizeDelta.y);

			ToggleGroup group = azBarGO.GetComponent<ToggleGroup>();
			// allowSwitchOff lets every toggle in the group start off, as each item is set below.
			group.allowSwitchOff = true;

			azBar.itemList = new ArrayList ();

			GameObject azBarItemPrefab = Resources.Load<GameObject>("UIPrefab/AZBar/AZBarItem");
			for (int i = 0; i < azBar.count; i++) {
				GameObject azBarItem = GameObject.Instantiate (azBarItemPrefab);
				SWAZBarItem item = azBarItem.GetComponent<SWAZBarItem>();
				RectTransform rect = azBarItem.GetComponent<RectTransform>();

				item.toggle.group = group;

				item.toggle.isOn = false;

				item.index = i;
				item.SetItemName (letterString.Substring(i, 1));

				azBarItem.transform.SetParent (azBar.rect);

				rect.sizeDelta = new Vector2 (azBar.itemWidth, azBar.itemWidth);
				// Items sit at i × (itemWidth + gap) along x. With itemWidth 50 and gap 0, the
				// third item is at 100.
				rect.anchoredPosition3D = new Vector3 (i * (azBar.itemWidth + azBar.gap), 0, 0);

				azBar.itemList.Add (item);
			}

			azBar.RegisterAllEvents ();

			return azBar;
		}
		return null;
	}

	#region MONO_BEHAVIOUR_METHOD
	void OnDestroy ()
	{
		ClearAllEvents ();
	}
	#endregion

	#region PUBLIC_METHOD
	public void RegisterAllEvents ()
	{
		if (itemList != null) {
			for (int i = 0; i < itemList.Count; i++) {
				SWAZBarItem item = (SWAZBarItem)itemList [i];
				item.OnItemChanged += OnItemChanged;
			}
		}
	}

	private void ClearAllEvents ()
	{
		if (itemList != null) {
			for (int i = 0; i < itemList.Count; i++) {
				SWAZBarItem item = (SWAZBarItem)itemList [i];
				item.OnItemChanged -= OnItemChanged;
			}
		}
	}

	public void OnItemChanged (object sender, SWAZEventArgs e)
	{
		OnAZItemChanged (sender, e);
	}

	/// <summary>
	/// A missing list or an out-of-range index leaves all toggles unchanged. Otherwise only the
	/// matching toggle ends up on.
	/// </summary>
	public void ChangeToItem (int index)
	{
		if (itemList != null && index >= 0 && index < itemList.Count) {
			for (int i = 0; i < itemList.Count; i++) {
				SWAZBarItem item = (SWAZBarItem)itemList [i];
				item.toggle.isOn = index == i;
			}
		}
	}
	#endregion

}
