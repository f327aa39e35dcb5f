// Stand-ins for the two vehicle assets, which are not rebuilt here: no physics is simulated and
// no waypoint path is followed.
using UnityEngine;

namespace EVP
{
	public class VehicleManager : MonoBehaviour
	{
		public VehicleController[] vehicles;
	}

	public class VehicleController : MonoBehaviour
	{
		Vector3 startPosition;
		Quaternion startRotation;

		void Start()
		{
			startPosition = transform.position;
			startRotation = transform.rotation;
		}
		/// <summary>Puts the vehicle back where it stood when the level started.</summary>
		public void ResetVehicle()
		{
			transform.position = startPosition;
			transform.rotation = startRotation;
		}
	}
}

namespace SWS
{
	/// <summary>Moves a passenger along its path while enabled; here it only holds that flag.</summary>
	public class splineMove : MonoBehaviour { }
}
