/*
 * Every frame, clips the Text on this object to maxTextSize characters followed by "...".
 */
using UnityEngine;
using UnityEngine.UI;

public class SWSizeLimitedText : MonoBehaviour
{
	private Text mText;

	[SerializeField]
	public int maxTextSize = 10;

	private void Start ()
	{
		if (null != gameObject) {
			mText = gameObject.GetComponent<Text> ();
		}
	}

	private void Update ()
	{
		checkTextSize (maxTextSize);
	}

	// 检验输出文字的长度，不能超过 length，否则变为 length 个字加三个点
	// 略去的文字使用省略号代替
	private void checkTextSize (int length)
	{
		if (null == mText) {
			return;
		}
		string oriText = mText.text;
		if (oriText == null)
			return;
		// Example: with a limit of 10, a 15-character text becomes 13 characters. The next frame
		// cuts it again to the same 13, so the result is stable.
		if (oriText.Length > length) {
			mText.text = oriText.Substring (0, length) + "...";
		}
	}
}
