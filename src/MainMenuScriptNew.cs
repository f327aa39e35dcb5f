/*
 * Main menu controller. It initializes ads, swaps the menu buttons for the rate-us or exit dialog,
 * and routes buttons to level selection, store pages or quitting. Dialogs close by playing a close
 * animation and then hiding themselves 1.5 s later through Invoke.
 */
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenuScriptNew : MonoBehaviour 
{	

	public GameObject MainMenuButtons;
	public GameObject RateUsDialog;
	public GameObject ExitDialog;
	public Animator exitAnim;
	public Animator rateAnimBack;

	// Use this for initialization 
	void Start ()
	{
		Time.timeScale = 1;
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID",false);
		RateUsDialog.SetActive (false);
		ExitDialog.SetActive (false);
		MainMenuButtons.SetActive (true);
		// Launch counter read before it is incremented: it is 1 on the first launch, so an unrated
		// user sees the rate dialog on the 3rd, 6th, 9th launch and so on.
		int x = PlayerPrefs.GetInt ("ShowRateDialog", 1);
		// There is no default, so a missing key reads as 0, meaning not yet rated.
		int rated = PlayerPrefs.GetInt ("AlreadyRated");
		if (rated == 0 && x % 3 == 0) {
			ShowRateDialog ();
		}
		// Saved after the check, so each launch moves the counter on by exactly one.
		x++;
		PlayerPrefs.SetInt ("ShowRateDialog", x);

	}

	//button play 
	public void PlayButtonClicked()
	{
		playClick ();
		Application.LoadLevel ("LevelSelection");
	}
	// Update is called once per frame 
	void Update () 
	{
		// On Android the hardware back key reports as Escape, so it opens the exit dialog.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			ShowExitDialog ();
		}

	}
	public void ShowRateDialog()
	{
		RateUsDialog.SetActive (true);
		MainMenuButtons.SetActive (false);
	}
	public void LikeButtonClicked()
	{
		playClick ();
		// Once AlreadyRated is 1, Start never shows the rate dialog again.
		PlayerPrefs.SetInt ("AlreadyRated", 1);
		RateUsDialog.SetActive (false);
		MainMenuButtons.SetActive (true);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.busgame");
	}
	public void LaterButtonClicked()
	{
		playClick ();
		rateAnimBack.SetBool ("close", true);
		// The delay lets the close animation play before the dialog is hidden.
		Invoke ("hideRateUsdialog", 1.5f);
	}
	public void hideRateUsdialog(){
		RateUsDialog.SetActive (false);
		MainMenuButtons.SetActive (true);
	}
	public void ShowExitDialog () 
	{
		if(Advertisement.IsReady()){
			Advertisement.Show();
		}
		MainMenuButtons.SetActive(false);
		ExitDialog.SetActive(true);
	}
	public void YesButtonClicked()
	{
		playClick ();
		// Application.Quit does nothing in the editor; it only ends built players.
		Application.Quit ();
	}
	public void NoButtonClicked()
	{
		playClick ();
		exitAnim.SetBool ("close", true);
		Invoke ("hideExitDialog", 1.5f);
	}
	public void hideExitDialog(){
		ExitDialog.SetActive (false);
		MainMenuButtons.SetActive (true);
	}
	public void QuitButtonClicked()
	{
		playClick ();
		ShowExitDialog ();
	}

	public void MoreAppsButtonClicked()
	{
		playClick ();
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
	}

	void playClick()
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			GameObject go = GameObject.Find ("buttonclick");
			go.GetComponent<AudioSource> ().Play ();
		}
	}
}
