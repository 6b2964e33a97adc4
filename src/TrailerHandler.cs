using UnityEngine;

/// <summary>
/// Switches the trailer's ramp, door and collider children.
/// </summary>
public class TrailerHandler : MonoBehaviour
{
	public GameObject slope;
	public GameObject openedDoors;
	public GameObject closedDoors;
	public GameObject wrongSideColliders;
	public GameObject centerColliders;
	public GameObject loadTrigger;
	public Material trailerMaterial;
	
	// this function responsible to upon or down the slope 
	public void SlopeNDoors(bool status)
	{
		// upwards or downwards
		slope.SetActive (status);
		// wether dooor are open or close 
		openedDoors.SetActive (status);
		// Only one door set is ever shown: the open doors go with the slope, and the closed doors
		// show otherwise.
		closedDoors.SetActive (!status);
	}

	// deactivate the colliders from the other side of the trailer 
	public void DeactiveWrongSideCollider()
	{
		wrongSideColliders.SetActive (false);
	}
	// colliders from the middle of the trailer
	public void DeactiveCenterCollider()
	{
		centerColliders.SetActive (false);
	}

	// Active all the colliders
	public void ActiveAllColliders()
	{
		// Undoes both Deactive methods. loadTrigger is left as it is.
		wrongSideColliders.SetActive (true);
		centerColliders.SetActive (true);
	}
}
