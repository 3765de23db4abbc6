/*
 * Adds 10 peluru on each launch and flags a save, then fills the loading bar by 0.00245 per frame,
 * about 409 frames, before loading the Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class splash : MonoBehaviour
{
    public Image loadingBar;

    void Start()
    {
        loadingBar.fillAmount = 0;
        dataManager.peluru += 10;
        dataManager.save = true;
    }
    void Update()
    {
        loadingBar.fillAmount += (0.00245f);
        if (loadingBar.fillAmount >= 1f)
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
