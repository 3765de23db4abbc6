/*
 * Turns on the end-of-run panel and writes three texts: the score cast to int, Best with the
 * larger of score and high score, and hitungAllPeluru plus scoreDanPeluru.peluru.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathMenu : MonoBehaviour {
	public static int hitungAllPeluru;
	public Text scoreText, highScoreText, peluruText;

	public void ToggleEndMenu (float score, float highScore) {
		gameObject.SetActive(true);
		scoreText.text = ((int)score).ToString();
		highScoreText.text = "Best " + ((int)(score > highScore ? score : highScore)).ToString();
		peluruText.text = (hitungAllPeluru + scoreDanPeluru.peluru).ToString();
	}
}
