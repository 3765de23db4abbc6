/*
 * ButtonTurbo acts only while turboo is false, then sets it along with playerMotor's turboBtn and
 * UpSpeed.
 */
using UnityEngine;

public class mainButton : MonoBehaviour {
	public static bool turboo;

	public void ButtonTurbo () {
		if (turboo == false)
		{
			turboo = true;
			playerMotor.turboBtn = true;
			playerMotor.UpSpeed = true;
		}
	}
}
