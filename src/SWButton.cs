/*
 * Turns raw pointer events into UnityEvents. A press fires onLongPressStart. A release while still
 * pressed fires onClick then onLongPressEnd. Leaving the button while pressed fires onExit
 * instead.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SWButton : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	#region PUBLIC_VARIABLES
	public UnityEvent onClick;
	public UnityEvent onLongPressStart;
	public UnityEvent onLongPressEnd;
	public UnityEvent onExit;
	#endregion

	#region PRIVATE_VARIABLES
	private const float longPressTime = 1f;
	private float pressTime;
	private bool isPressed;
	private bool longPressStartInvoked;
	#endregion

	#region MONO_BEHAVIOUR_METHODS
	void Update ()
	{
		if (isPressed) {
			// pressTime counts the seconds held since the last pointer down.
			pressTime += Time.deltaTime;
		}
	}
	#endregion

	#region PUBLIC_METHODS
	public void OnPointerDown (PointerEventData eventData)
	{
		pressTime = 0;
		isPressed = true;
		if (!longPressStartInvoked) {
			longPressStartInvoked = true;
			onLongPressStart.Invoke ();
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if (isPressed) {
			isPressed = false;
			longPressStartInvoked = false;

			onClick.Invoke ();
			onLongPressEnd.Invoke ();
		}
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		// Clearing isPressed here means a later pointer up fires neither onClick nor
		// onLongPressEnd.
		if (isPressed) {
			isPressed = false;
			longPressStartInvoked = false;

			onExit.Invoke ();
		}
	}
	#endregion
}
