/*
 * Toggles a 3D-mode flag from a button. While the flag is set, a one-finger horizontal drag
 * rotates the camera about the world up axis.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Scene3DTest : SWBaseMononBehaviour
{
	#region PUBLIC_VARIABLES

	public Transform cameraOriTrans;
	public Transform camera3DTrans;
	public Transform talkManOriTrans;
	public Transform talkMan3Dtrans;
	public Camera cam;
	public Text btnTitle;

	public GameObject city;
	public GameObject talkMan;

	#endregion

	#region PRIVATE_VARIABLES

	private bool _is3D;
	private static Scene3DTest instance;
	#endregion

	#region MONO_BEHAVIOUR_METHODS

	void Update ()
	{
		if (_is3D) {
			if (Input.touchCount == 1) {
				Touch t = Input.GetTouch (0);
				if (t.phase == TouchPhase.Moved) {
					float deltaX = t.deltaPosition.x;
					// Example: a 100-pixel drag in a 0.02-second frame gives -0.1 × 100 × 0.02 =
					// -0.2, so dragging right turns the camera the negative way.
					float rotateX = -0.1f * deltaX * Time.deltaTime;
					cam.transform.RotateAround (Vector3.up, rotateX);
				}
			}
		}
	}
	#endregion

	#region PUBLIC_METHODS
	public void OnClickSwitch3D2D ()
	{
		_is3D = !_is3D;
		ChangeTo3D (_is3D);
	}

	public void ChangeTo3D (bool is3D)
	{
	}
	#endregion
}
