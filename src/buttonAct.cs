/*
 * Drives the main menu. On start it copies the peluru count, high score and butterfly total from
 * dataManager's static fields into the labels, along with the control and audio settings, and
 * disables play and collection when no butterfly is owned. Each frame it may jitter the play image
 * or the catch button, and it watches Escape for a double press that quits. Button handlers play a
 * click when sound is on, then load scenes or toggle settings. Setting changes are written back to
 * dataManager's statics and flagged with dataManager.save, so the data manager writes them to disk
 * on its next Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; // Digunakan oleh SceneManager
public class buttonAct : MonoBehaviour
{
    /// <summary>
    /// Counts Escape releases inside the current 1.2 second window; disableDoubleClick resets it to
    /// zero.
    /// </summary>
    int exitCount;
    public Text peluruText, highScoreText, butterflyText;
    int peluru;
    public Text txtTouch, txtTilt, txtSound, txtMusic;
    public Button btnPlay, btnCollection, btnCatch, btnSound, btnMusic;
    public GameObject imgPlay, laut, panelSetting, notifExit;
    public Sprite MusicOn, MusicOff, SoundOn, SoundOff; 
    /// <summary>
    /// Static so that dataManager can push the saved audio settings here without holding a
    /// reference to this component; the handlers below flip them in place and copy them back into
    /// dataManager.
    /// </summary>
    public static bool sound, music = false, loaded;
    int scountButterfly;
    float score;
    bool accelerometer;
    void Start()
    {
        peluruText.text = dataManager.peluru.ToString();
        // highScore is a float, and the cast truncates it, so 123.9 is shown as 123.
        highScoreText.text = ((int)dataManager.highScore).ToString();
        butterflyText.text = dataManager.countButt.ToString();
        accelerometer = dataManager.accelerometer;
        // With no butterfly owned, only the catch scene is reachable, and Update then jitters the
        // catch button instead of the play image.
        if (dataManager.countButt < 1)
        {
            btnPlay.interactable = false;
            btnCollection.interactable = false;
            imgPlay.SetActive(false);
        }
        panelSetting.SetActive(false);
        // Highlights the touch or tilt label to match the accelerometer setting copied above.
        ChangeValue();
        notifExit.SetActive(false);
        // The menu music is the AudioSource on the object tagged MainCamera. It is started only
        // when music is on, and both branches set the label, colour and sprite to match.
        if (music)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().Play();
            txtMusic.text = "ON";
            txtMusic.color = new Color(252f/255f, 201f/255f, 47f/255f);
            btnMusic.GetComponent<Image>().sprite = MusicOn;
        }
        else
        {
            txtMusic.text = "OFF";
            txtMusic.color = Color.grey;
            btnMusic.GetComponent<Image>().sprite = MusicOff;
        }
        if (sound)
        {
            txtSound.text = "ON";
            txtSound.color = new Color(252f / 255f, 201f / 255f, 47f / 255f);
            btnSound.GetComponent<Image>().sprite = SoundOn;
        }
        else
        {
            txtSound.text = "OFF";
            txtSound.color = Color.grey;
            btnSound.GetComponent<Image>().sprite = SoundOff;
        }
    }
    void Update()
    {
        if (dataManager.countButt >= 1)
        {
            // (int)Time.time % 3 is zero for the whole of every third second, so the rotation is
            // re-randomised on each frame of that second and left still for the next two. At 3.4 s
            // it shakes; at 4.2 s it does not. onUnitSphere scaled by 3 keeps each Euler angle
            // within 3 degrees.
            if ((int)Time.time % 3 == 0)
            {
                imgPlay.transform.localRotation = Quaternion.Euler(Random.onUnitSphere * 3f);
            }
        }
        else
        {
            if ((int)Time.time % 3 == 0)
            {
                btnCatch.transform.localRotation = Quaternion.Euler(Random.onUnitSphere * 2f);
            }
        }
        // The first release shows the exit notice and schedules disableDoubleClick in 1.2 s.
        // IsInvoking stops later presses from rescheduling it, so the window is never extended. A
        // second release inside the window makes exitCount 2 and quits; otherwise the callback
        // resets the count and hides the notice.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            exitCount++;
            if (!IsInvoking("disableDoubleClick"))
            {
                Invoke("disableDoubleClick", 1.2f);
                notifExit.SetActive(true);
            }

        }
        if (exitCount == 2)
        {
            CancelInvoke("disableDoubleClick");
            Application.Quit();
        }
    }
    private void disableDoubleClick()
    {
        exitCount = 0;
        notifExit.SetActive(false);
    }
    /// <summary>
    /// The selected control mode gets the highlight colour and the other gets grey; ButtonTouch and
    /// ButtonTilt repeat this when the setting changes.
    /// </summary>
    void ChangeValue()
    {
        if (accelerometer)
        {
            txtTouch.color = Color.grey;
            txtTilt.color = new Color(252f / 255f, 201f / 255f, 47f / 255f);
        }
        else
        {
            txtTouch.color = new Color(252f / 255f, 201f / 255f, 47f / 255f);
            txtTilt.color = Color.grey;
        }
    }
	
	/// <summary>
	/// Each scene-loading handler plays the click on this object's AudioSource before LoadScene,
	/// and the scene name must match a scene in the build settings.
	/// </summary>
	public void ButtonCatch()
    {
		if (sound) { GetComponent<AudioSource>().Play(); }
		SceneManager.LoadScene("catchButterfly");
    }
    public void ButtonPlay()
    {
        if (sound) { GetComponent<AudioSource>().Play(); }
        SceneManager.LoadScene("Play");
    }
    public void Collection()
    {
        if (sound) { GetComponent<AudioSource>().Play(); }
        SceneManager.LoadScene("Collection");
    }
    /// <summary>
    /// Opens the settings panel that Start hides; ButtonClose hides it again.
    /// </summary>
    public void ButtonSetting()
    {
        if (sound) { GetComponent<AudioSource>().Play(); }
        panelSetting.SetActive(true);
    }
    /// <summary>
    /// Switches to touch control, stores the choice in dataManager.accelerometer and sets
    /// dataManager.save so that the data manager writes it to disk.
    /// </summary>
    public void ButtonTouch()
    {
        if (sound) { GetComponent<AudioSource>().Play(); }
        accelerometer = false;
        txtTouch.color = new Color(252f / 255f, 201f / 255f, 47f / 255f);
        txtTilt.color = Color.grey;
        dataManager.accelerometer = accelerometer;
        dataManager.save = true;
        if (sound) { GetComponent<AudioSource>().Play(); }
    }
    public void ButtonTilt()
    {
        if (sound) { GetComponent<AudioSource>().Play(); }
        accelerometer = true;
        txtTouch.color = Color.grey;
        txtTilt.color = new Color(252f / 255f, 201f / 255f, 47f / 255f);
        dataManager.accelerometer = accelerometer;
        dataManager.save = true;
        if (sound) { GetComponent<AudioSource>().Play(); }
    }

    /// <summary>
    /// Toggles the click sound. The click at the end plays only when sound is now on, so turning
    /// sound off is silent and turning it on gives immediate feedback.
    /// </summary>
    public void ButtonSound()
    {
        if (sound)
        {
            sound = false;
            txtSound.text = "OFF";
            txtSound.color = Color.grey;
            btnSound.GetComponent<Image>().sprite = SoundOff;
        }
        else
        {
            sound = true;
            txtSound.text = "ON";
            txtSound.color = new Color(252f / 255f, 201f / 255f, 47f / 255f);
            btnSound.GetComponent<Image>().sprite = SoundOn;
        }
        dataManager.sound = sound;
        dataManager.save = true;
        if (sound) { GetComponent<AudioSource>().Play(); }
    }
    /// <summary>
    /// Toggles the menu music by stopping or playing the MainCamera AudioSource, updates the label
    /// and sprite, and persists the flag through dataManager in the same way as ButtonSound.
    /// </summary>
    public void ButtonMusic()
    {
        if (music)
        {
            music = false;
            txtMusic.text = "OFF";
            txtMusic.color = Color.grey;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().Stop();
            btnMusic.GetComponent<Image>().sprite = MusicOff;
        }
        else
        {
            music = true;
            txtMusic.text = "ON";
            txtMusic.color = new Color(252f / 255f, 201f / 255f, 47f / 255f);
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().Play();
            btnMusic.GetComponent<Image>().sprite = MusicOn;
        }
        dataManager.music = music;
        dataManager.save = true;
        if (sound) { GetComponent<AudioSource>().Play(); }
    }
    public void ButtonClose()
    {
        if (sound) { GetComponent<AudioSource>().Play(); }
        panelSetting.SetActive(false);
    }
}
