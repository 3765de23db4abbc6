/*
 * Moves a spawned plane along its local back direction while the game is unpaused. It starts in
 * one posisiX lane at its own z plus the camera's z, with a lane marker on the Canvas, and takes
 * the Butterfly's playerMotor speed minus 0.5.
 */
using System.Collections.Generic;
using UnityEngine;

public class planeMotor : MonoBehaviour {
	public static List<int> speedList;
	private Transform lookAt;
	private Vector3 startOffset;
	private Vector3 pos;
	public float [] posisiX;
	private float speed = 25;
	private int difficultyLevel = 1;
	GameObject tanda, Butterfly;
	public int selectButterfly;
	public GameObject tanda2Kanan, tanda2Kiri;
	// Use this for initialization
	void Start () {
		GameObject Canvas = GameObject.Find("Canvas");

		lookAt = GameObject.FindGameObjectWithTag("MainCamera").transform;
		
		Butterfly = GameObject.FindGameObjectWithTag("Butterfly");
		playerMotor OpenScript = Butterfly.GetComponent<playerMotor>();
		startOffset = transform.position + lookAt.position;
		// Integer Random.Range gives 0, 1 or 2; lane 1 is turned around and gets the left marker.
		int ranY = Random.Range(0,3);
			if  (ranY == 1 || ranY == 3)
			{
				transform.Rotate(0,180,0);
			}
		pos = transform.position;
			pos.x = posisiX[ranY];
			
			pos.z = startOffset.z;
		
		transform.position = pos;
		
		if (ranY == 1 || ranY == 3)
			{
				tanda = Instantiate(tanda2Kiri, new Vector3(40, 70, 0), new Quaternion(0,180,0,0));
			}else
			{
				tanda = Instantiate(tanda2Kanan, new Vector3(-40, 70, 0), Quaternion.identity);
			}
			tanda.transform.SetParent(Canvas.transform, false);
			tanda.transform.localScale = new Vector3 (1, 1, 1);

		selectButterfly = dataManager.butterflySelect;

		speed = OpenScript.speed - 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (scoreDanPeluru.pause == false)
		{
			// Translate works in local space, so a plane rotated 180 degrees travels toward +z in
			// world space.
			transform.Translate(Vector3.back * speed * Time.deltaTime);
			
			Destroy(gameObject, 15.0f);
			Destroy(tanda, 2.0f);
			
			
			
			if (scoreDanPeluru.isDead == true)
			{
				Destroy(tanda);
			}
		}
	}

	public void SetSpeed()
	{
		// From level 1, the first call adds 2 to speed and the next adds 3.
		difficultyLevel ++;
			
			speed += difficultyLevel;
	}
}
