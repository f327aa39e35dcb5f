/*
 * Shows the level objective before play; OK shows the controls, sets GameplayScript.isGameStarted,
 * and hides the dialog after its close animation.
 */
using UnityEngine; 

public class ObjectiveDialogScript : MonoBehaviour { 
	public GameObject ObjectiveDialog;
	public Animator objectiveClose;

	// Use this for initialization 
	void Start () 
	{
		// Controls stay hidden until OK is pressed, and the GameplayScript timer also waits for
		// isGameStarted.
		FindObjectOfType<GameplayScript>().HideGameButtons();
		FindObjectOfType<GameplayScript>().enabled = true;
	}

	public void ShowObjectiveDialog()
	{
		ObjectiveDialog.SetActive (true);
	}
	public void HideObjectiveDialog()
	{
		ObjectiveDialog.SetActive (false);
	}
	public void OkButtonClicked()
	{
		playClick ();
		objectiveClose.SetBool ("Close", true);
		FindObjectOfType<GameplayScript> ().ShowGameButtons ();
		GameplayScript.isGameStarted = true;
		// The 0.9 s delay gives the "Close" animation time to play before the dialog is
		// deactivated.
		Invoke ("HideObjectiveDialog", 0.9f);

	}
	void playClick()
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			GameObject go = GameObject.Find ("buttonclick");
			go.GetComponent<AudioSource> ().Play ();
		}
	}

}
