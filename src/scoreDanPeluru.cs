/*
 * Keeps the run's shared state in statics and draws it on the HUD. Score counts elapsed seconds
 * while the player is alive and the game unpaused. On death, the high score and peluru total go to
 * dataManager, the death menu shows, and Escape loads Menu. Shield and Dizzy each fill a bar that
 * drains every frame and ends the effect when empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class scoreDanPeluru : MonoBehaviour {
		public DeathMenu deathMenu;

		float highScore, waitDuration = 1f;
		public static float score = 0;
		public static int peluru;
		public int peluru2;
		public Text scoreText, highScoreText, peluruText;
		public Image shieldBar, dizzyBar;
		public static bool isDead, shield, dizzy, pause;
		public GameObject bgscore, bghighscore, bgpeluru, shieldMeter, dizzyMeter;

		cameraMotor CM;

	// Use this for initialization

	void Start () {
		score = 0;
		peluru = 0;
		
		scoreText.text = "0";
		peluruText.text = "0";
		
		isDead = false;
		shield = false;
		dizzy = false;
		pause = false;

		highScore = dataManager.highScore;
		peluru2 = dataManager.peluru;
		
		shieldMeter.SetActive(false);
		dizzyMeter.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.timeSinceLevelLoad < waitDuration)
		{
			highScoreText.text = "Best " + ((int)highScore).ToString();
			bgscore.SetActive(false);
			bghighscore.SetActive(false);
			bgpeluru.SetActive(false);
		}
		// The cast truncates, so this holds for every frame from 5 to just under 6 seconds and
		// keeps the score at 0 through that second.
		if ((int)Time.timeSinceLevelLoad == 5)
		{
			bgscore.SetActive(true);
			bghighscore.SetActive(true);
			bgpeluru.SetActive(true);
			score = 0f;
		}

		if (isDead == true)
		{
			if (score > highScore)
			{
				dataManager.highScore = score;
				dataManager.save = true;
			}
			DeathMenu.hitungAllPeluru =  peluru2;
			// The saved peluru is this run's count plus the total loaded at Start.
			dataManager.peluru = peluru + peluru2;
			dataManager.save = true;

			deathMenu.ToggleEndMenu(score, highScore);

			if (Input.GetKeyUp(KeyCode.Escape)) {
		 SceneManager.LoadScene("Menu", LoadSceneMode.Single);
	}

			shieldMeter.SetActive(false);
			dizzyMeter.SetActive(false);
			Destroy(GameObject.FindGameObjectWithTag("ObsMisile"));
			Destroy(GameObject.FindGameObjectWithTag("Destroy"));
		}
		if (isDead == false && pause == false)
		{
			
		score += Time.deltaTime;
		scoreText.text = ((int)score).ToString();
		peluruText.text = peluru.ToString();

			if (score > highScore)
			{
				scoreText.color = new Color (253f/255f, 221f/255f, 9f/255f);
			}
		}

		if (shield == true)
		{
			// At 0.002 per frame, a full bar lasts about 500 frames.
			shieldBar.fillAmount -= 0.002f;

				if (shieldBar.fillAmount <= 0)
				{
					shield = false;

					shieldMeter.SetActive(false);
					
					// Ending the shield also removes the shield instance that planeCollision
					// reacts to.
					Destroy(GameObject.Find("Perisai(Clone)"));
				}
			
		}

		if (dizzy == true)
		{
			dizzyBar.fillAmount -= 0.002f;

				
				if (dizzyBar.fillAmount <= 0)
				{
					dizzy = false;

					dizzyMeter.SetActive(false);
				}
		}
		

	}
	
	public void Shield()
	{
		shield = true;

		shieldMeter.SetActive(true);
		
		shieldBar.fillAmount = 1;
	}

	public void Dizzy()
	{
		dizzy = true;

		dizzyMeter.SetActive(true);

		dizzyBar.fillAmount = 1;
	}
	
}
