/*
 * Drives a toggle-style button's sprite and child Text along two independent paths.
 * SetBtnStateType picks a type-specific sprite and a caller-given label. Clicked and SetPressed
 * flip a pressed flag and swap between the normal and pressed sprite and text. Both paths write to
 * the same image and text, so the last call wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnState : SWBaseMononBehaviour
{
	#region PUBLIC_VARIABLES
	public enum ESBtnStateType
	{
		ESBtnStateTypeNormal = 0,
		ESBtnStateTypeFriendAdd = 1,
		ESBtnStateTypeGroupAdd = 2,
		ESBtnStateTypeFriendEdit = 3
	}

	public Sprite normalTexture;
	public Sprite pressedTexture;

	public string normalText;
	public string presedText;

	public Sprite friendAddTextureNormal;
	public Sprite groupAddTextureNormal;

	#endregion

	#region PRIVATE_VARIABLES
	private ESBtnStateType btnType;
	public Image image;
	private bool isPressed;
	private string showText = string.Empty;
	#endregion

	#region PUBLIC_METHODS

	public bool getIsPressed ()
	{
		return isPressed;
	}

	public ESBtnStateType getBtnStateType()
	{
		return btnType;
	}

	public void SetBtnStateType (ESBtnStateType type, string _showText)
	{
		showText = _showText;
		btnType = type;
		SwitchBtnStateType ();
	}

	/// <summary>
	/// Only FriendAdd and GroupAdd have a sprite. For Normal and FriendEdit the sprite stays null,
	/// so the image's sprite is cleared.
	/// </summary>
	void SwitchBtnStateType ()
	{
		Sprite texture = null;
		if (btnType == ESBtnStateType.ESBtnStateTypeFriendAdd) {
			texture = friendAddTextureNormal;
		} else if (btnType == ESBtnStateType.ESBtnStateTypeGroupAdd) {
			texture = groupAddTextureNormal;
		}
		if (null != image) {
			image.sprite = texture;
		}
		Text text = transform.GetComponentInChildren<Text> ();
		if (null != text) {
			text.text = showText;
		}
	}

	public void Clicked ()
	{
		isPressed = !isPressed;
		SetSwitch ();
	}

	public void SetPressed (bool _pressed)
	{
		isPressed = _pressed;
		SetSwitch ();
	}

	/// <summary>
	/// A missing sprite or an empty text for the current state leaves the previously shown value in
	/// place.
	/// </summary>
	private void SetSwitch ()
	{
		if (image) {
			if (isPressed && pressedTexture) {
				image.sprite = pressedTexture;
			}  else if (!isPressed && normalTexture) {
				image.sprite = normalTexture;
			}
		}

		Text text = transform.GetComponentInChildren<Text> ();
		if (text) {
			if (isPressed && !string.IsNullOrEmpty (presedText)) {
				text.text = presedText;
			} else if (!isPressed && !string.IsNullOrEmpty (normalText)) {
				text.text = normalText;
			}
		}
	}

	#endregion
}
