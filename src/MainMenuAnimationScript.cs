/*
 * Cycles four menu images, showing one at a time for six seconds each, in order from 1 to 4 and
 * then back to 1.
 */
using UnityEngine; 

public class MainMenuAnimationScript : MonoBehaviour { 

	public GameObject img1;
	public GameObject img2;
	public GameObject img3;
	public GameObject img4;


	private int currentImg;
	// Use this for initialization 
	void Start () 
	{
		Time.timeScale = 1;
		currentImg = 1;
		// The first call comes at once, then one every 6 s of scaled time, which is why timeScale
		// is reset to 1 just before.
		InvokeRepeating ("playAnimation", 0f, 6f);
	}
	void playAnimation()
	{
		HideAll ();
		if (currentImg == 1) {
			img1.SetActive (true);
		} else if (currentImg == 2) {
			img2.SetActive (true);
		} else if (currentImg == 3) {
			img3.SetActive (true);
		} else if (currentImg == 4) {
			img4.SetActive (true);
		}

		// Wraps from 4 back to 1, so the cycle never stops.
		currentImg++;
		if (currentImg > 4) {
			currentImg = 1;
		}

	}
	void HideAll()
	{
		img1.SetActive (false);
		img2.SetActive (false);
		img3.SetActive (false);
		img4.SetActive (false);
	}

	// Update is called once per frame 
	void Update () 
	{
	}
}
