using UnityEngine; 
using UnityEngine.UI;

public class EnvironmentHandler : MonoBehaviour { 
	// Use this for initialization 
	void Start () 
	{ 
	}
	// Update is called once per frame 
	void Update () 
	{
	}
	public void BackButtonClicked()
	{
		Application.LoadLevel("MainMenu");
	}
	public void EnvironmentButtonClicked(int index)
	{
		// Stored statically so the choice survives loading the BusSelection scene.
		GameConstants.enviormentNo = index;
		Application.LoadLevel("BusSelection");
	}
}
