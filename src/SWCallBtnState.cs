/*
 * Shows one of three call-button sprites. Assigning CallBtnState stores the state and immediately
 * updates callImage to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class SWCallBtnState : SWBaseMononBehaviour
{
	#region PUBLIC_VARIABLES
	[SerializeField]
	public enum ESCallBtnStateType
	{
		ESCallBtnStateTypeSingleNormal = 0,
		ESCallBtnStateTypeMultiSpeakNormal = 1,
		ESCallBtnStateTypeMultiSpeakOn = 2,
	}
	public Sprite singleNormalSprite;
	public Sprite multiSpeakNormalSprite;
	public Sprite multiSpeakOnSprite;
	public Image callImage;
	#endregion

	#region PRIVATE_VARIABLES
	private ESCallBtnStateType mCallBtnState;
	#endregion

	#region SET_METHOD
	/// <summary>
	/// The setter refreshes the image on every assignment, even when the value is unchanged.
	/// </summary>
	public ESCallBtnStateType CallBtnState {
		get {
			return mCallBtnState;
		}
		set {
			mCallBtnState = value;
			SwitchCallBtnState();
		}
	}
	#endregion

	#region PUBLIC_METHOD
	/// <summary>
	/// Each enum value maps to its own serialized sprite field.
	/// </summary>
	private void SwitchCallBtnState() {
		Sprite callSprite = null;
		if (mCallBtnState == ESCallBtnStateType.ESCallBtnStateTypeSingleNormal) {
			callSprite = singleNormalSprite;
		} else if(mCallBtnState == ESCallBtnStateType.ESCallBtnStateTypeMultiSpeakNormal) {
			callSprite = multiSpeakNormalSprite;
		} else if (mCallBtnState == ESCallBtnStateType.ESCallBtnStateTypeMultiSpeakOn) {
			callSprite = multiSpeakOnSprite;
		}
		// A null sprite for the chosen state leaves the image showing its previous sprite rather
		// than clearing it.
		if ( callSprite != null && callImage != null ) {
			callImage.sprite = callSprite;
		}
	}
	#endregion
}
