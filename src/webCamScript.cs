/*
 * Only two static flags, Music and Sound; no methods.
 */
using UnityEngine;

public class webCamScript : MonoBehaviour {
	public static bool Music, Sound;
}
