/*
 * Declares a behaviour holding two static fields shared by all its instances.
 */
using UnityEngine;

public class ManClickDetect : SWBaseMononBehaviour {
	private static int doubleClickMemberUuid=0;
	private static float doubleClickLastTime = 0;
}
