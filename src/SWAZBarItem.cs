/*
 * One letter cell of the index bar. It shows its name in a child Text, turns its toggle on when
 * pressed or clicked, and raises OnItemChanged with its index and the event kind.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SWAZBarItem : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler
{
	#region PUBLIC_VARIABLES
	public Toggle toggle;
	public int index;
	#endregion

	#region PRIVATE_VARIABLES
	private string itemName;
	private Text text;

	#endregion

	// Declare the event.
	public event OnItemChangedHandler OnItemChanged;

	#region PUBLIC_METHODS
	public void SetItemName (string _name)
	{
		itemName = _name;
		// The child Text is looked up once and then cached.
		if (text == null) {
			text = transform.GetComponentInChildren<Text> ();
		}
		if (text != null) {
			text.text = itemName;
		}
	}
	#endregion

	// when press down invoke
	#region EVENT_HANDLERS
	public void OnPointerDown (PointerEventData eventData)
	{
		// A single tap raises Click twice, once on pointer down and again on click.
		toggle.isOn = true;
		ItemChangedEvent (SWUIEventType.Click);
	}

	public void OnPointerEnter (PointerEventData eventData)
	{
		ItemChangedEvent (SWUIEventType.Enter);
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		toggle.isOn = true;
		ItemChangedEvent (SWUIEventType.Click);
	}

	private void ItemChangedEvent (SWUIEventType type)
	{
		OnItemChanged (this, new SWAZEventArgs (index, type));
	}
	#endregion
}
