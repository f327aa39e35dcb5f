/*
 * Runs a parking spot. While the player's collider stays in the trigger, a radial image fills over
 * about one second. When it is full, every bus snaps to this spot and is frozen, the parking
 * camera replaces the main camera, and 1.5 seconds later the bus doors open and three characters
 * start walking their splines. Leaving the trigger resets the fill.
 */
using UnityEngine; 
using UnityEngine.UI;


public class FinalPositionScript : MonoBehaviour { 

	private bool isInParkingPosition;
	private bool isReadyTostartParking;
	public Image parkingImage;
	public GameObject MainCamera; 
	public GameObject ParkingCamera;

	public GameObject[] Buses;
	public static int PassengerCount;
	private bool isPassengerIsInTheBus;
	public GameObject Characters;

	public GameObject[] busanim;


	// Use this for initialization 
	void Start () 
	{ 
		PassengerCount=0;
		isPassengerIsInTheBus= false;
		isInParkingPosition = false;
		isReadyTostartParking = false;
	}

	// Update is called once per frame 
	void Update ()
	{
		// fillAmount grows by deltaTime each frame, so staying in the trigger for about one second
		// fills it from 0 to 1.
		if(isInParkingPosition && parkingImage.fillAmount < 1 && !isReadyTostartParking)
		{
			parkingImage.fillAmount += Time.deltaTime ;
		}
		else if(isInParkingPosition && !isReadyTostartParking)
		{
				
			ActivateParking();
		}

		// PassengerCount is static and public, so other scripts can raise it; Start resets it to 0
		// on each load.
		if(PassengerCount == 3 && !isPassengerIsInTheBus)
		{
			DriveBusAgain();
		}

	}
	void DriveBusAgain()
	{
		isPassengerIsInTheBus = true;
	}

	void ActivateParking()
	{	

		parkingImage.fillAmount = 0;
		// This flag blocks both Update branches afterwards, so ActivateParking runs only once per
		// load.
		isReadyTostartParking = true;
		foreach(GameObject bus in Buses)
		{
			// Only x and z are copied, so each bus keeps its own height.
			bus.transform.position = new Vector3(transform.position.x, 
				bus.transform.position.y,  transform.position.z);
			bus.transform.rotation = transform.rotation;
			// A kinematic body is no longer moved by physics, so the bus stays on the spot.
			bus.GetComponent<Rigidbody>().isKinematic = true;
		}
		MainCamera.SetActive(false);
		ParkingCamera.SetActive(true);
		transform.GetChild(0).gameObject.SetActive(false);
		// Invoke finds the method by its name string, so renaming DoorOpenButtonClicked stops the
		// doors from opening.
		Invoke("DoorOpenButtonClicked",1.5f);
	}
	public void DoorOpenButtonClicked()
	{
		foreach(GameObject bus in busanim)
		{
			bus.GetComponent<Animator>().SetBool("close",false);
			bus.GetComponent<Animator>().SetBool("open",true);

		}
		Characters.SetActive(true);

		// Expects a child named "Characters" with at least three children, and each of them needs
		// a splineMove and an Animator.
		GameObject chars = transform.FindChild("Characters").gameObject;
		chars.transform.GetChild(0).GetComponent<SWS.splineMove>().enabled = true;
		chars.transform.GetChild(1).GetComponent<SWS.splineMove>().enabled = true;
		chars.transform.GetChild(2).GetComponent<SWS.splineMove>().enabled = true;
		chars.transform.GetChild(0).GetComponent<Animator>().SetBool("walk",true);
		chars.transform.GetChild(1).GetComponent<Animator>().SetBool("walk",true);
		chars.transform.GetChild(2).GetComponent<Animator>().SetBool("walk",true);
	}

	void OnTriggerEnter(Collider other)
	{ 
	 if(other.GetComponent<Collider>().tag.Equals("Player")) 
		{ 
			isInParkingPosition = true; 
			parkingImage.gameObject.SetActive(true);
		} 
	}

	void OnTriggerExit(Collider other)
	{ 
		if(other.GetComponent<Collider>().tag.Equals("Player")) 
		{ 
			isInParkingPosition = false; 
			// Clearing the fill means re-entering the trigger restarts the one-second wait from
			// zero.
			parkingImage.fillAmount = 0;
			parkingImage.gameObject.SetActive(false);
		} 
	}
}
