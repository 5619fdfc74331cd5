/*
 * Fills a member head's TextMesh labels and places the unread badge just right of the rendered
 * name.
 */
using UnityEngine;

public class SWMemberHead : MonoBehaviour
{
	public TextMesh redText;
	public TextMesh nameText;
	public TextMesh timeText;
	public TextMesh unreadText;

	public void SetHeadItem (string redString, string nameString, string timeString, int unreadCount)
	{
		if (redText != null) {
			redText.text = redString;
		}
		if (nameText != null) {
			nameText.text = nameString;

			MeshRenderer nameRenderer = nameText.GetComponent<MeshRenderer>();
			if (unreadText != null) {
				// The badge goes 0.15 units right of the name renderer's right edge and 0.06 units
				// above the name.
				unreadText.transform.position = new Vector3 (nameRenderer.bounds.max.x + 0.15f, nameText.transform.position.y + 0.06f, nameText.transform.position.z);
			}
		}
		if (timeText != null) {
			timeText.text = timeString;
		}

		SetUnreadCount (unreadCount);
	}

	public void SetUnreadCount (int unreadCount)
	{
		if (unreadText != null) {
			// A count of zero or below hides the badge instead of showing "0".
			if (unreadCount <= 0) {
				unreadText.gameObject.SetActive (false);
			} else {
				unreadText.gameObject.SetActive (true);
				unreadText.text = unreadCount.ToString ();
			}
		}
	}
}
