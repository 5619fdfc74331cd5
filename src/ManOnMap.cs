/*
 * Draws an outlined name label floating above a world object on every GUI pass. Start parses the
 * text and outline colours once. OnGUI projects the top transform through the current camera,
 * converts that screen point into a GUI rectangle centred just above it, and hands it to
 * MakeStroke. MakeStroke draws the text in the outline colour at eight offsets, then once on top
 * in the text colour.
 */
using UnityEngine;

public class ManOnMap :SWBaseMononBehaviour {
	public string showName;
	public int uuid=0;
	public Transform top;
	private  Color textColor;
	private  Color outlineColor;
	
	void Start ()
    {
		ColorUtility.TryParseHtmlString ("#69DED9", out textColor);	
		ColorUtility.TryParseHtmlString ("#000000", out outlineColor);
	}
		
	void OnGUI()
    {
		if (top && WXCCameraManager.getCurrentCamera () != null) {
            GUIStyle labStyle = GUI.skin.GetStyle("Label");
            // GetStyle returns the skin's shared Label style, so this alignment and font size also
            // apply to other labels drawn with the same skin.
            labStyle.alignment = TextAnchor.UpperCenter;
            labStyle.fontSize = 20;
			float labW = 200;
			float labH = labStyle.lineHeight*2;

			Vector3 screenPos = WXCCameraManager.getCurrentCamera ().WorldToScreenPoint (top.position);

			// Screen space has its origin at the bottom left and GUI space at the top left, so y
			// is flipped; subtracting labH puts the label's bottom edge on the point. With a
			// height of 1080 and screenPos.y 600, the rect's y is 480 minus labH.
			Rect pos = new Rect(screenPos.x-labW/2,Screen.height -screenPos.y- labH,labW,labH);
			MakeStroke(pos,showName,textColor,outlineColor,2);
		}
	}
	
	/// <summary>
	/// The eight offset copies form a ring of outlineWidth around the text. GUI.color stays set to
	/// txtColor after this returns.
	/// </summary>
	void MakeStroke(Rect position, string txtString, Color txtColor, Color outlineColor, int outlineWidth) 
	{
		GUI.color = outlineColor;
		GUI.Label(new Rect(position.x - outlineWidth, position.y - outlineWidth, position.width, position.height), txtString);
		GUI.Label(new Rect(position.x, position.y - outlineWidth, position.width, position.height), txtString);
		GUI.Label(new Rect(position.x + outlineWidth, position.y - outlineWidth, position.width, position.height), txtString);
		GUI.Label(new Rect(position.x - outlineWidth, position.y, position.width, position.height), txtString);
		GUI.Label(new Rect(position.x + outlineWidth, position.y, position.width, position.height), txtString);
		GUI.Label(new Rect(position.x - outlineWidth, position.y + outlineWidth, position.width, position.height), txtString);
		GUI.Label(new Rect(position.x, position.y + outlineWidth, position.width, position.height), txtString);
		GUI.Label(new Rect(position.x + outlineWidth, position.y + outlineWidth, position.width, position.height), txtString);
		GUI.color = txtColor;
		GUI.Label(position, txtString);
	}

}
