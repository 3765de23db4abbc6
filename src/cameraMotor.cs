/*
 * Follows the object tagged Butterfly at the offset it had in Start, and then plays its own
 * AudioSource if the static music is true.
 */
using UnityEngine;

public class cameraMotor : MonoBehaviour {
	public static bool music, sound;
	private Transform lookAt;
	private Vector3 startOffset;

	void Start () {
		lookAt = GameObject.FindGameObjectWithTag("Butterfly").transform;
		startOffset = transform.position - lookAt.position;

		if (music == true)
		{
			GetComponent<AudioSource>().Play();
		}
	}

	void Update () {
		transform.position = lookAt.position + startOffset;
	}
}
