/*
 * Handles the level complete dialog. It either saves the next level number and loads that level,
 * or returns home after showing an ad if one is ready, with a click sound when sound is on.
 */
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameCompleteScript : MonoBehaviour
{

	public void NextButtonClicked()
	{
		playClick ();
		// Restores time, which GameplayScript sets to 0 when it opens the complete dialog.
		Time.timeScale = 1;
		int currentLevel = PlayerPrefs.GetInt ("CurrentLevel", 1);
		currentLevel++;
		PlayerPrefs.SetInt ("CurrentLevel", currentLevel);
		// Scenes run from "Level1" to "Level10"; finishing level 10 saves 11 and loads MainMenu
		// instead.
		if(currentLevel<=10){
			Application.LoadLevel ("Level"+ currentLevel.ToString());
		}
		else{
			Application.LoadLevel ("MainMenu");
		}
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
