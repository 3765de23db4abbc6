/*
 * Moves the Butterfly player with a CharacterController, using speed, handling and turbo values
 * picked from static lists by dataManager.butterflySelect. Each frame it runs the turbo bar. Once
 * the shared score reaches scoreToNextLevel, it pauses the game and opens the pertanyaan form. For
 * the first five seconds it only moves straight; after that it steers from the accelerometer or
 * from keys and mouse, reversed while dizzy. Hitting ObsPapan or ObsMisile calls Death.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class playerMotor : MonoBehaviour {
	public static int scoreToNextLevel = 20;
	private CharacterController controller;
	private float score;
	private Vector3 moveVector;
	private float animationDuration = 5f;
	private int difficultyLevel = 1, maxDifficultyLevel = 20;
	public static List<int> speedList, handlingList, turboList;
	
	
	public float speed;
	private float speedBelok;
	public bool accelerometer;
	public int selectButterfly;
	public static bool turboBtn, UpSpeed, ChangeSpeed;
	bool isDead, isDizzy;
    Image barTurbo;
    Canvas canvas;
    GameObject canvasObject;
	GameObject FPertanyaan;
	
	// Use this for initialization
	void Start () {
		selectButterfly = dataManager.butterflySelect;
		
		controller = GetComponent<CharacterController>();
		tileManager.playerTransform = transform;

		// The static lists must be filled before this runs, since they are read by index here.
		speed = speedList[selectButterfly];

		speedBelok = handlingList[selectButterfly];

		barTurbo = GameObject.FindGameObjectWithTag("Turbo").GetComponent<Image>();

		accelerometer = dataManager.accelerometer;

		// Reset on every scene load because the static values otherwise survive the previous run.
		turboBtn = false;
		mainButton.turboo = false;
		ChangeSpeed = false;
		scoreToNextLevel = 20;
		
		FPertanyaan = GameObject.FindGameObjectWithTag("pertanyaan");
		FPertanyaan.SetActive(false);
		
		canvasObject = GameObject.Find("Canvas");
        if(canvasObject != null)
        {
            canvas = canvasObject.GetComponent<Canvas>();
        }
		
		if (cameraMotor.sound == true)
		{
			GetComponent<AudioSource>().Play();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		score = scoreDanPeluru.score;

		if (turboBtn == true)
		{
			// UpSpeed lets the turbo bonus be added once per activation; the bonus is subtracted
			// again when the bar empties.
			if ( UpSpeed == true)
			{
				UpSpeed = false;
			speed += turboList[selectButterfly];
			}
			
			barTurbo.fillAmount -= 0.005f;
			// Image clamps fillAmount to 0..1, so the bar hits exactly 0; from full that takes
			// about 200 frames.
			if (barTurbo.fillAmount == 0)
			{
				speed -= turboList[selectButterfly];
				turboBtn = false;
				mainButton.turboo = false;
				
			}
		}

		if (barTurbo.fillAmount < 1 && turboBtn == false)
		{
			barTurbo.fillAmount += 0.002f;
		}
		SetSpeed();
		// The pause flag stops this from firing again every frame until the quiz closes.
		if (score >= scoreToNextLevel && scoreDanPeluru.pause == false && isDead == false)
		{
			scoreDanPeluru.pause = true;
			pertanyaan.random = true;
			FPertanyaan.SetActive(true);
		}
		if (isDead){
			
			return;}

		if (Time.timeSinceLevelLoad < animationDuration)
		{	controller.Move(Vector3.forward * speed * Time.deltaTime);}else{
		
		moveVector = Vector3.zero;

		isDizzy = scoreDanPeluru.dizzy;

		if (accelerometer == true)//Accelerometer
		{
			if (isDizzy == true)
				
				moveVector.x = -Input.acceleration.x * speedBelok;
			else
				moveVector.x = Input.acceleration.x * speedBelok;
			
		}else
		
		{
			moveVector.x = Input.GetAxisRaw("Horizontal") * speedBelok;
		
		
		// A held mouse button overrides the axis value. A press right of the screen middle steers
		// right and a press left of it steers left, swapped while dizzy.
		if (Input.GetMouseButton(0))
		{
			if (isDizzy == true)
			{
				if (Input.mousePosition.x > Screen.width/2)
				{
				moveVector.x = -speedBelok;
				}
				else
				{moveVector.x = speedBelok;}
			}else
				{
				if (Input.mousePosition.x > Screen.width/2)
				{
				moveVector.x = speedBelok;
				}
				else
				{moveVector.x = -speedBelok;}
				}
		}
		}
		
		
		

		if (scoreDanPeluru.pause == false)
		{
		moveVector.z = speed;
		controller.Move(moveVector * Time.deltaTime);
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		}
		}
		
		
	}

		private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.gameObject.tag == "ObsPapan" || hit.gameObject.tag == "ObsMisile")
		{
			 if (cameraMotor.sound == true)
			{
				GetComponent<AudioSource>().Play();
			}
			
			Death();
		}
	}

		public void Death()
		{
			isDead = true;
			scoreDanPeluru.isDead = true;
			dataManager.cekButt = 2;
			if(canvasObject != null){
				canvas.renderMode = RenderMode.ScreenSpaceCamera;
			}
		}

		public void SetSpeed()
		{
			// Acts once per correct answer because it clears ChangeSpeed; e.g. going from level 1
			// to 2 adds 2 to speed.
			if (score >= scoreToNextLevel && ChangeSpeed == true)
			{if (difficultyLevel == maxDifficultyLevel)
				return;
			

			difficultyLevel ++;
			
			speed += difficultyLevel;
			
			ChangeSpeed = false;
			}
		}
}
