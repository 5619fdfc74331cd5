using UnityEngine;
using UnityEngine.UI;

namespace UI3DText
{
    /// <summary>
    /// The name bubble over an avatar, the uGUI successor of SWMemberHead. Each field is a child of
    /// the bubble found by name: the Text children "Name", "Time", "Distance", "RedNumber" and
    /// "Status", and the marks "RedPoint", "OnLine", "Speaking", "TalkingStatus", "AvatarTalking"
    /// and "StatusWaiting". A bubble variant without a child leaves that field out.
    /// </summary>
    public class UIBubble : MonoBehaviour
    {
        public void SetName(string nameStr)
        {
            setText("Name", nameStr);
        }

        public void SetTime(string timeStr)
        {
            setText("Time", timeStr);
        }

        /// <summary>
        /// Also shows the distance field.
        /// </summary>
        public void SetDistance(string distance)
        {
            setText("Distance", distance);
            ShowDistance(true);
        }

        public void SetRedNumber(string number)
        {
            setText("RedNumber", number);
        }

        /// <summary>
        /// An empty status hides the status field.
        /// </summary>
        public void SetStatus(string status)
        {
            setText("Status", status);
            show("Status", !string.IsNullOrEmpty(status));
        }

        public void ShowDistance(bool visible)
        {
            show("Distance", visible);
        }

        public void ShowRedPoint(bool visible)
        {
            show("RedPoint", visible);
        }

        public void ShowOnLine(bool visible)
        {
            show("OnLine", visible);
        }

        public void ShowSpeaking(bool visible)
        {
            show("Speaking", visible);
        }

        public void ShowTalkingStatus(bool visible)
        {
            show("TalkingStatus", visible);
        }

        public void ShowAvatarTalking(bool visible)
        {
            show("AvatarTalking", visible);
        }

        public void ShowStatusWaiting(bool visible)
        {
            show("StatusWaiting", visible);
        }

        private void setText(string childName, string value)
        {
            Transform child = transform.Find(childName);
            Text text = (child == null) ? null : child.GetComponent<Text>();
            if (text != null)
            {
                text.text = value;
            }
        }

        private void show(string childName, bool visible)
        {
            Transform child = transform.Find(childName);
            if (child != null)
            {
                child.gameObject.SetActive(visible);
            }
        }
    }
}
