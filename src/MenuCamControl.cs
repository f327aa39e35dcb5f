/*
 * Eases the camera toward a mount transform every frame; setMount changes the target.
 */
using UnityEngine; 


public class MenuCamControl : MonoBehaviour { 
	public Transform currentMount; 
	public float speedFactor = 0.1f;

	// Update is called once per frame 
	void Update () 
	{
		// Each frame covers speedFactor of the remaining gap (10% at 0.1), so the speed depends on
		// frame rate and the camera closes in without reaching the mount exactly.
		transform.position = Vector3.Lerp(transform.position, currentMount.position, speedFactor); 
		transform.rotation = Quaternion.Slerp(transform.rotation, currentMount.rotation, speedFactor);

	}

	public void setMount(Transform newMount){ 
		currentMount = newMount; 
	}
}
