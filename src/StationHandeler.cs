/*
 * Sets up a station for one task chosen by its bool flags and shows that task's objective. Start
 * checks unLoad, load, connect, fuel and parkFork in that order and acts on the first one set,
 * while ShowObjective uses its own order, starting with parkTruck. Stations share state through
 * GameConstantLocal: a load station picks activeContainer and records noOfLoadedObjects. Later
 * unload and connect stations read these to spawn the same trailer and object count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StationHandeler : MonoBehaviour
{
	public GameObject particals;
	public GameObject particalsParent;
	public GameObject TrailerToBeDisconnect;
	public GameObject forkLifter;
	public GameObject objectToBeLoaded;
	public Transform objectToBeLoadedParent;
	public Transform objectToBeLoadedPositions;
	public Transform objectsDropPoints;
	public Transform objectsDroppedParent;
	public GameObject fuelPerson;
	public Transform stationCamTransform;
	public Transform mainCamTransForm;

	public GameObject[] trailers;
	[HideInInspector]
	public GamePlay gamePlay;

	public SWS.PathManager fuelReturnPath;
	public RCC_Camera rccCameraScript;

	public bool connect;
	public bool disconnect;
	public bool fuel;
	public bool parkTruck;
	public bool load ;
	public bool unLoad;
	public bool parkFork;

	//number of objects required to be loaded
	public int noOfObjectsToBeLoaded = 1;

	void Start ()
	{
		gamePlay = FindObjectOfType<GamePlay> ();
		Instantiate (particals, particalsParent.transform);
		if(unLoad)
		{
			// Disable main camera.
			gamePlay.rccCameraScript.GetComponentInChildren<Camera>().enabled = false;
			// Disable fuel 
			GameConstantLocal.pauseFuel = true;

			// Get all the trailers.
			for (int i = 0; i < gamePlay.trailers.Length; i++)
			{
				// The inspector's trailers array must be at least as long as GamePlay's, or this
				// copy throws an index exception.
				trailers [i] = gamePlay.trailers [i];	
			}

			gamePlay.lifterThrottle.SetActive (true);
			// Instantiate trailer
			GameObject trailer = Instantiate (trailers[GameConstantLocal.activeContainer], this.transform);
			// Put slope downwards 
			trailer.GetComponent<TrailerHandler> ().SlopeNDoors (true);
			// Deactive all colliders to that truck does not collide with trailer 
			trailer.GetComponent<TrailerHandler> ().DeactiveCenterCollider ();
			trailer.GetComponent<TrailerHandler> ().DeactiveWrongSideCollider ();
			trailer.GetComponent<TrailerHandler> ().loadTrigger.SetActive (false);
			// Instantiate objects 
			this.transform.GetChild (1).gameObject.SetActive (false);
			GameConstantLocal.forkControls = true;
			GameObject fork = Instantiate (forkLifter, this.transform.GetChild (1).position, this.transform.GetChild (1).rotation, this.transform);
			rccCameraScript.playerCar = fork.transform;
			// Rebuilds the loaded boxes at slots of objectToBeLoadedPositions; that transform
			// needs at least as many children as the stored count.
			for (int i = 0; i < GameConstantLocal.noOfLoadedObjects ; i++)
			{
				
				GameObject obj = Instantiate (objectToBeLoaded, objectToBeLoadedPositions.GetChild (i).transform.position, objectToBeLoadedPositions.GetChild (i).transform.rotation, objectToBeLoadedParent);
				// Child 0 of each box is switched off here, unlike the boxes spawned by a load
				// station.
				obj.transform.GetChild (0).gameObject.SetActive (false);
			}

			// Semi-automatic gear is turned on everywhere except the Windows editor.
			if(Application.platform != RuntimePlatform.WindowsEditor)
				fork.GetComponent<RCC_CarControllerV3>().semiAutomaticGear = true;
			objectsDropPoints.GetChild (0).gameObject.SetActive (true);
		}
		else if (load)
		{
			// Disable main camera.
			gamePlay.rccCameraScript.GetComponentInChildren<Camera>().enabled = false;
			// Disable fuel 
			GameConstantLocal.pauseFuel = true;

			for (int i = 0; i < gamePlay.trailers.Length; i++)
			{
				trailers [i] = gamePlay.trailers [i];	
			}

			gamePlay.lifterThrottle.SetActive (true);
			// The int overload excludes the upper bound, so with 3 trailers this gives 0, 1 or 2.
			int chooseTrailer = Random.Range (0, trailers.Length);
			GameConstantLocal.activeContainer = chooseTrailer;
			GameObject trailer = Instantiate (trailers[chooseTrailer], this.transform);
			// Put slope downwards 
			trailer.GetComponent<TrailerHandler> ().SlopeNDoors (true);
			// Deactive all colliders to that truck does not collide with trailer 
			trailer.GetComponent<TrailerHandler> ().DeactiveCenterCollider ();
			trailer.GetComponent<TrailerHandler> ().DeactiveWrongSideCollider ();
			// Instantiate objects 
			this.transform.GetChild (1).gameObject.SetActive (false);
			GameConstantLocal.forkControls = true;
			GameObject fork = Instantiate (forkLifter, this.transform.GetChild (1).position, this.transform.GetChild (1).rotation, this.transform);
			rccCameraScript.playerCar = fork.transform;
			for (int i = 0; i < noOfObjectsToBeLoaded ; i++)
			{
				GameObject obj = Instantiate (objectToBeLoaded, objectToBeLoadedPositions.GetChild (i).transform.position, objectToBeLoadedPositions.GetChild (i).transform.rotation, objectToBeLoadedParent);
			}

			if(Application.platform != RuntimePlatform.WindowsEditor)
				fork.GetComponent<RCC_CarControllerV3>().semiAutomaticGear = true;
			// Recorded so the unload station spawns the same number of boxes.
			GameConstantLocal.noOfLoadedObjects = noOfObjectsToBeLoaded;
			// Turns off driving input on the car the GamePlay camera script currently follows.
			gamePlay.rccCameraScript.playerCar.GetComponent<RCC_CarControllerV3> ().canControl = false;
		}
		else if (connect)
		{
			for (int i = 0; i < gamePlay.trailers.Length; i++)
			{
				trailers [i] = gamePlay.trailers [i];	
			}
			// Allowed the player to control the truck
			gamePlay.rccCameraScript.playerCar.GetComponent<RCC_CarControllerV3> ().canControl = true;
			// Instantiate trailor 
			GameObject trailer = Instantiate (trailers[GameConstantLocal.activeContainer], this.transform);
		}
		else if (fuel)
		{
			gamePlay.rccCameraScript.playerCar.GetComponent<RCC_CarControllerV3> ().canControl = true;
		}
		else if (parkFork)
		{
			GameConstantLocal.pauseFuel = true;
		}
		ShowObjective ();
	}

	/// <summary>
	/// The text is set by the first matching flag; with none set the previous text stays, but the
	/// screen is still shown and then hidden after 8 seconds.
	/// </summary>
	void ShowObjective()
	{
		if (parkTruck) {
			gamePlay.objectiveStatemenText.text = "Follow the arrow and park the Truck.";
		} else if (connect) {
			gamePlay.objectiveStatemenText.text = "Connect the truck with Trailer.";
		} else if (disconnect) {
			gamePlay.objectiveStatemenText.text = "Follow the arrow and Park the Trailer";
		} else if (load) {
			gamePlay.objectiveStatemenText.text = "Load the Boxes in the Trailer.";
		} else if (unLoad) {
			gamePlay.objectiveStatemenText.text = "Unload the Boxes from the Trailer.";
		} else if (parkFork) {
			gamePlay.objectiveStatemenText.text = "Park the Forklifter.";
		} else if (fuel) {
			gamePlay.objectiveStatemenText.text = "Follow the arrow and refill the Fuel.";
		} 
		gamePlay.objectiveStatemenScreen.SetActive (true);
		StartCoroutine (HideObjectiveScreen(8));
	}

	/// <summary>
	/// Waits w seconds of scaled time, so a zero timeScale would keep the screen up.
	/// </summary>
	IEnumerator HideObjectiveScreen(float w)
	{
		yield return new WaitForSeconds (w);
		gamePlay.objectiveStatemenScreen.SetActive (false);
	}


}
