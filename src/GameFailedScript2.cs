/*
 * Fail trigger that can offer a second chance. When the player enters, the selected bus is frozen
 * and the controls are hidden. If an ad is ready, a watch-video panel shows a loading bar for
 * about five seconds; otherwise game over comes at once. The video button cancels the wait,
 * restores the controls and the vehicle, and shows an ad. Update refreshes isReadyAd every frame,
 * so the trigger reads the current ad state.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine.UI;
using EVP;
using UnityEngine.Advertisements;

public class GameFailedScript2 : MonoBehaviour {

	public GameObject watchVideo; 
	private bool isVideoBtnClick;

	public Image loadingBar;
	[SerializeField]
	public float currentAmount;
	[SerializeField]
	public float speed; 
	private bool isReadyAd;

	// Use this for initialization 
	void Start () 
	{ 
		 watchVideo.SetActive (false);
		 isVideoBtnClick = false;
	     isReadyAd = false;
	}
	void Update()
	{
		if(Advertisement.IsReady()){
			isReadyAd = true;
		}else{
			isReadyAd =false;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{ 
		if(other.GetComponent<Collider>().tag.Equals("Player")) 
		{
			int currentBus = PlayerPrefs.GetInt ("SelectedBus", 1);
			print ("CurrentBUs in FailCollider = " + currentBus);
			print ("GameFailedScript2");
			// SelectedBus is 1-based, hence the minus one; vehicles must hold at least that many
			// entries.
			FindObjectOfType<VehicleManager> ().vehicles [currentBus - 1].GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
			FindObjectOfType<GameplayScript>().HideGameButtons();

			if (isReadyAd) {
				watchVideo.SetActive (true);
				// Started by name, so that StopCoroutine("fillAmount") can stop it.
				StartCoroutine ("fillAmount", loadingBar);
			} else {
				FindObjectOfType<GameplayScript>().ShowGameOver();
			}
		} 
	}
	/// <summary>
	/// t grows by deltaTime/5, so the offer stays up about five seconds before game over, unless
	/// the level has already ended.
	/// </summary>
	IEnumerator fillAmount(Image img)
	{
		if(watchVideo.activeInHierarchy)
		{
			var t = 0f;
			while (t < 1 && !GameplayScript.isGameComplete)
			{
				// The bar fills at speed units per second on a 0 to 100 scale; with speed 20 it is
				// full after about five seconds.
				currentAmount += speed * Time.deltaTime;
				loadingBar.GetComponent<Image>().fillAmount = currentAmount/100;
				yield return null;
				t += (Time.deltaTime / 5);
			}
			// When the wait ends, the panel closes, and game over is skipped if the level has
			// already ended.
			if (!isVideoBtnClick) {
				  print ("IEnumerator");
				  watchVideo.SetActive (false);
				  StopCoroutine ("fillAmount");
 				  if (!GameplayScript.isGameComplete)
 				  	FindObjectOfType<GameplayScript> ().ShowGameOver ();
			}
		}

	}
	public void VideoButtonClicked()
	{
        playClick();
		int currentBus = PlayerPrefs.GetInt ("SelectedBus", 1);
		watchVideo.SetActive (false);
		StopCoroutine ("fillAmount");
		loadingBar.GetComponent<Image> ().fillAmount = 0;
		// Resets the bar, so a later failure starts it from empty.
		currentAmount = 0;
		FindObjectOfType<GameplayScript> ().ShowGameButtons ();
		FindObjectOfType<VehicleController> ().ResetVehicle ();
		// Removes the FreezeAll set on entering the trigger, so the bus can move again.
		FindObjectOfType<VehicleManager> ().vehicles [currentBus - 1].GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		if(Advertisement.IsReady()){
			Advertisement.Show();
		}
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
