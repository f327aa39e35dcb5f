using UnityEngine; 

public class ColliderHandler : MonoBehaviour { 

	// Use this for initialization 
	void Start () 
	{ 

	}
	
	// Update is called once per frame 
	void Update () 
	{ 

	}
	/// <summary>
	/// Any collider tagged Player entering this trigger ends the level as a failure.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("Player"))
		{
			FindObjectOfType<GameplayScript>().ShowGameOver();
		}
	}
}
