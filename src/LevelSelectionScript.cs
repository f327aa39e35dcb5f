/*
 * Level select screen: it locks all ten level buttons, unlocks the first totalLevels of them, and
 * on a click saves the chosen level, shows an interstitial and loads bus selection.
 */
using UnityEngine; 
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour { 
	public GameObject[] locks;
	public GameObject[] levels;

	// Use this for initialization 
	void Start () 
	{
		// Restores time, which the gameplay dialogs leave at 0.
		Time.timeScale = 1;
		int totalLevels = PlayerPrefs.GetInt("totalLevels",1);
		// Both locks and levels need at least ten entries.
		for(int i = 0;i<10;i++)
		{
			locks[i].SetActive(true);
            levels[i].GetComponent<Button>().enabled = false;
		}
		// With totalLevels 3, indices 0 to 2 unlock; the i<10 bound stops the loop once
		// totalLevels passes 10.
		for(int i = 0;i<totalLevels && i<10;i++)
		{
			locks[i].SetActive(false);
            levels[i].GetComponent<Button>().enabled = true;
        }
	}
	public void LevelButtonClicked (int level)
	{
		playClick ();
		// The button index is zero-based, but the level is saved one-based.
		PlayerPrefs.SetInt("CurrentLevel",level+1);
		GameObject.Find("Loading").GetComponent<Image>().enabled = true;
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		Application.LoadLevel("BusSelection");
	}
	public void BackButtonClicked()
	{
		playClick ();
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
