/*
 * Central level controller. Awake clears the round's coins, spawns the prefab for the current
 * build index and shows the coin target. Start applies the sound setting and hides the controls
 * until the objective dialog starts play. Update counts LevelTime down and calls game over at
 * zero. Game over and game complete follow the same timed chain: banner for 1 s, wait image for 2
 * s, interstitial, then the dialog 0.7 s later with time frozen. Other scripts read the static
 * isGameStarted and isGameComplete.
 */
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class GameplayScript : MonoBehaviour { 
	/// <summary>
	/// ShowGameButtons uses indices 0, 1, 2, 4 and 12, so the array needs at least 13 entries.
	/// </summary>
	public GameObject[] GameButtons;
	public static bool isGameStarted;
	public static bool isGameComplete;

	public GameObject[] failanim;
	public GameObject[] companim;

	public Text coinText;
	public Text TimeText;
	public float LevelTime;
	private float currentTime;

	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;

	public Image gameComplete;
	public Image gameFail;
	public Image plzWait;

	int currentBus = 1;

	void Awake()
	{ 
		GetComponent<GameplayScript>().enabled = true;
		// Deleting the key resets collected coins each time a level loads.
		PlayerPrefs.DeleteKey("coinText");
		PlayerPrefs.GetInt("coinText", 0);
		int sceneIndex = SceneManager.GetActiveScene().buildIndex;
		print("Index in gameplay =" +sceneIndex);
		// Build index 3 loads "level_1" and so on up to index 12 with "level_10"; any other index
		// spawns no prefab.
		if(sceneIndex == 3){
			Instantiate(Resources.Load("level_1", typeof(GameObject)));
		}
		else if(sceneIndex  == 4)
		{
			Instantiate(Resources.Load("level_2", typeof(GameObject)));
		}
		else if(sceneIndex  == 5)
		{
			Instantiate(Resources.Load("level_3", typeof(GameObject)));
		}
		else if(sceneIndex  == 6)
		{
			Instantiate(Resources.Load("level_4", typeof(GameObject)));
		}
		else if(sceneIndex  == 7)
		{
			Instantiate(Resources.Load("level_5", typeof(GameObject)));
		}
		else if(sceneIndex  == 8)
			{
			Instantiate(Resources.Load("level_6", typeof(GameObject)));
		}
		else if(sceneIndex  == 9)
		{
			Instantiate(Resources.Load("level_7", typeof(GameObject)));
		}
		else if(sceneIndex  == 10)
			{
			Instantiate(Resources.Load("level_8", typeof(GameObject)));
		}
		else if(sceneIndex  == 11)
			{
			Instantiate(Resources.Load("level_9", typeof(GameObject)));
		}
		else if(sceneIndex  == 12)
			{
			Instantiate(Resources.Load("level_10", typeof(GameObject)));
		}
		// The target is 20 per build index, so index 4 shows "0/80".
		sceneIndex *= 20;
		coinText.text = 0+"/" + sceneIndex;
	}
	// Use this for initialization 
	void Start () 
	{
		int musicPlay = PlayerPrefs.GetInt ("Sound", 1);
		if (musicPlay == 1) {
			this.GetComponent<GameplayScript>().enabled = true;
			GameObject.Find("Audio").SetActive(true);
		} else {
			GameObject.Find("Audio").SetActive(false);
		}
		currentBus = PlayerPrefs.GetInt ("SelectedBus", 1);
		isGameStarted = false;
		isGameComplete = false;
		HideGameButtons ();
		// The countdown restarts from LevelTime on each load.
		currentTime = LevelTime;
	}

	public void HideGameButtons()
	{
		foreach (GameObject button in GameButtons) {
			button.SetActive(false);
		}
	}
	public void ShowGameButtons()
	{
		foreach (GameObject button in GameButtons) {
			button.SetActive (true);
		}
		// Controls mode 1 hides buttons 2 and 12, mode 2 hides 0, 1 and 12, and mode 3 hides 0, 1,
		// 2 and 4; any other value leaves all of them visible.
		int controlsState = PlayerPrefs.GetInt ("Controls", 1);
		if (controlsState == 1) {
			GameButtons [2].SetActive (false);
			GameButtons [12].SetActive (false);
		} else if (controlsState == 2) {
			GameButtons [1].SetActive (false);
			GameButtons [0].SetActive (false);
			GameButtons [12].SetActive (false);
		}else if (controlsState == 3) {
			GameButtons [1].SetActive (false);
			GameButtons [0].SetActive (false); 
			GameButtons [2].SetActive (false);
			GameButtons [4].SetActive (false);
		}
	}

	// Update is called once per frame
	void Update ()
	{ 
		// The timer runs only after the game has started and while it is unpaused; pausing stops
		// both the countdown and the timeout.
		if (isGameStarted && currentTime  > 0 && !PauseMenuScript.isGamePaused) {
			currentTime -= Time.deltaTime;
			TimeText.text = ToMinuteSeconds (currentTime);
		} else if (isGameStarted && !isGameComplete && currentTime <= 0 && !PauseMenuScript.isGamePaused) {
					ShowGameOver ();
		}

	}
	
	public void ShowGameOver()
	{
		gameFail.enabled = true;
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			GameObject.Find("BGSound").GetComponent<AudioSource>().Stop();
			GameObject.Find("Audio").SetActive(false);
			GameObject.Find("LevelFailSound").GetComponent<AudioSource>().Play();
		}
		// Setting this also ends the countdown check here and the video wait in GameFailedScript2.
		isGameComplete = true;
		HideGameButtons ();
		foreach (GameObject bus in failanim) {
			bus.GetComponent<Animator>().SetBool("Show",true);
		}
		// Each step is chained by Invoke on scaled time, about 3.7 s in all before the dialog;
		// timeScale only drops to 0 at the last step.
		Invoke ("Wait_Img_Fun", 1f);
	}
	void Wait_Img_Fun(){
		gameFail.enabled = false;
		plzWait.enabled = true;
		Invoke("ShowAdGameOver",2f);

	}
	void ShowAdGameOver(){
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		Invoke("GameOVER_Dialouge",0.7f);
	}
	void GameOVER_Dialouge(){
		plzWait.enabled = false;
		GameFailDialog.SetActive(true);
		// Freezing time stops physics and Invoke timers; the dialog buttons set timeScale back to
		// 1.
		Time.timeScale = 0;
	}
	public void ShowGameComplete()
	{
		gameComplete.enabled = true;
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			GameObject.Find("BGSound").GetComponent<AudioSource>().Stop();
			print("GameComplete");
			GameObject.Find("Audio").SetActive(false);
			GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play();
		}
		int totalLevels = PlayerPrefs.GetInt("totalLevels",1);
		int currentLevel = PlayerPrefs.GetInt("CurrentLevel",1);
		// Unlocks a level only when the player finishes the highest unlocked one: with totalLevels
		// 3 and CurrentLevel 3 it becomes 4, while replaying level 1 changes nothing.
		if(currentLevel == totalLevels)
		{
			totalLevels++;
			PlayerPrefs.SetInt("totalLevels",totalLevels);
		}
		isGameComplete = true;
		HideGameButtons ();
		foreach (GameObject bus in companim) {
			bus.GetComponent<Animator>().SetBool("Show",true);
		}
		// Scene "LevelN" pays N times 1000 plus the round's coins; any other scene name pays
		// nothing and leaves the coins stored.
		if (Application.loadedLevelName == "Level1") {
			AddCash(1000);
		}
		else if (Application.loadedLevelName == "Level2") {
			AddCash(2000);
		}
		else if (Application.loadedLevelName == "Level3") {
			AddCash(3000);
		}
		else if (Application.loadedLevelName == "Level4") {
			AddCash(4000);
		}
		else if (Application.loadedLevelName == "Level5") {
			AddCash(5000);
		}
		else if (Application.loadedLevelName == "Level6") {
			AddCash(6000);
		}
		else if (Application.loadedLevelName == "Level7") {
			AddCash(7000);
		}
		else if (Application.loadedLevelName == "Level8") {
			AddCash(8000);
		}
		else if (Application.loadedLevelName == "Level9") {
			AddCash(9000);
		}
		else if (Application.loadedLevelName == "Level10") {
			AddCash(10000);
		}
		Invoke ("Wait_Img_Fun2", 1f);

	}
	void Wait_Img_Fun2(){
		gameComplete.enabled = false;
		plzWait.enabled = true;
		Invoke("ShowADGameComplete",2f);

	}
	void ShowADGameComplete(){
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		Invoke("GameComplete_Dialouge",0.7f);
	}
	void GameComplete_Dialouge(){
		plzWait.enabled = false;
		GameCompleteDialog.SetActive(true);
		Time.timeScale = 0;
	}

	void AddCash(int cashWin)
	{
		// With 5000 saved, a win of 2000 and 120 coins, the cash becomes 7120; "coinText" is then
		// zeroed so those coins are not counted twice.
		int cash = PlayerPrefs.GetInt ("UserCash");
		int currentCoins = PlayerPrefs.GetInt ("coinText");
		cash = cash + cashWin;
		cash += currentCoins;
		PlayerPrefs.SetInt ("UserCash", cash);
		PlayerPrefs.SetInt ("coinText",0);

	}

	string ToMinuteSeconds(float time){
		// Truncates to whole seconds, so 125.7 gives minutes 2 and seconds 5, shown as "2 : 05".
		int minutes = (int)time / 60;
		int seconds = (int)time % 60;
		if (seconds < 10) {
			return minutes + " : 0" + seconds;
		} else {
			return minutes + " : " + seconds;
		}
	}
}
