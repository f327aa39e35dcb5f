/*
 * Drives the level fail dialog: it shows the coins collected against the level's target, and it
 * restarts the level or goes home.
 */
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameFailScript : MonoBehaviour 
{ 
    public Text coinText;
	// Use this for initialization 
	void Start () 
	{
		int sceneIndex = SceneManager.GetActiveScene().buildIndex;
		// Uses the same target as CompleteScript2, 20 per build index, so index 5 shows
		// "coins/100".
		sceneIndex *= 20;
        // There is no default here, so a missing key reads as 0.
        int coins=PlayerPrefs.GetInt("coinText");
        coinText.text = coins + "/" + sceneIndex;
     
    }

	public void RestartButtonClicked()
	{
		playClick ();
		// Unfreezes time, which was set to 0 when the fail dialog opened.
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	} 

	public void HomeButtonClicked()
	{
		playClick ();
		if (Advertisement.IsReady()) {
			Advertisement.Show();
		}
		Time.timeScale = 1;
		BGScript.BGG = true;
		Application.LoadLevel ("MainMenu");
	}

	void playClick()
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			print ("Sound is wroking.");
			GameObject go = GameObject.Find ("buttonclick");
			go.GetComponent<AudioSource> ().Play ();
		}
	}
}
