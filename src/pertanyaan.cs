/*
 * Runs an addition quiz while the game is paused. Setting the static random flag makes the next
 * Update draw two new numbers and clear the input. Return or ButtonHasil then checks the answer
 * through CekHasil. After a correct sum, the correct image shows for half a second; then the next
 * level threshold rises, score is added, the game unpauses and the form hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class pertanyaan : MonoBehaviour {
	public static int a=0, b;
	private int c;
	public static bool random;
	public Text angka1, angka2, scoreMin;
	public InputField hasil;
	public Image correct, incorrect;
    public GameObject Formpertanyaan;
	// Use this for initialization
	void Start () {
		correct.enabled = false;
        incorrect.enabled = false;
        scoreMin.enabled = false;
    }

	// Update is called once per frame
	void Update () {
        if (random == true)
        {
            // Integer Random.Range excludes the upper bound, so each number is 1 to 19.
            a = Random.Range(1,20);
            b = Random.Range(1,20);
            angka1.text = a.ToString();
            angka2.text = b.ToString();
            hasil.text = string.Empty;
            random = false;
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            CekHasil();
        }
    }

    public void ButtonHasil()
    {
        CekHasil();
    }

    private void CekHasil()
    {
        c = a + b;
        int jawaban;
        // Empty or non-numeric input, or any input while a correct answer is shown, is ignored
        // without feedback or penalty.
        if (correct.enabled || !int.TryParse(hasil.text, out jawaban))
        {
            return;
        }
        if (jawaban == c)
        {
            StartCoroutine(WaitCorrect(0.5f));
        }
        else
        {
            // A wrong answer draws a new pair on the next Update instead of allowing a retry.
            random = true;
            // Score only drops when it is above 10, so it stays above 5; e.g. 12 becomes 7.
            if (scoreDanPeluru.score > 10)
            {
                scoreDanPeluru.score -= 5.0f;
                
            }
            StartCoroutine(WaitIncorrect(0.5f));
        }
    }

    IEnumerator WaitCorrect(float seconds)
    {correct.enabled = true; 
		yield return new WaitForSeconds(seconds);
        
		playerMotor.ChangeSpeed = true;
		playerMotor.scoreToNextLevel *= 2;
		scoreDanPeluru.score += 2.0f;
		scoreDanPeluru.pause = false;
		Formpertanyaan.SetActive(false);
        correct.enabled = false;
    }
	
	IEnumerator WaitIncorrect(float seconds)
    { 
		incorrect.enabled = true;
        scoreMin.enabled = true; yield return new WaitForSeconds(seconds);
        incorrect.enabled = false;
        scoreMin.enabled = false;
    }
}
