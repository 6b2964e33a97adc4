/*
 * Drives level scenes through the Play and Engine helpers to check station behaviour: hitching,
 * dropping and parking a trailer, refuelling, forklift loading, objective order and the guide
 * arrow. Each test loads a level with Play.Level and picks a station with Play.Station. It fakes
 * collider contacts with Play.Touch or SendMessage, then advances time with Engine.Run before
 * asserting on scene state. Each assertion after a Run describes the scene once that much time has
 * passed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StationTests
{
	[Fact]
	public void HitchingNeedsTwoCentreEntersAndNoWrongSide ()
	{
		GamePlay play = Play.Level (2);
		TargetObjectives goals = Play.Station (play, 0);
		TrailerHandler stand = goals.Objective ().GetComponentInChildren<TrailerHandler> ();
		// Touching the wrong side first must show the warning text and hide the centre colliders,
		// and leaving it must restore them.
		Play.Touch (play, "WrongCollider");
		Assert.True (play.wrongSideText.activeSelf && !stand.centerColliders.activeSelf);
		Play.Touch (play, "WrongCollider", 1, "OnTriggerExit");
		Assert.True (!play.wrongSideText.activeSelf && stand.centerColliders.activeSelf);
		// While the wrong side is still touched, two centre entries sent straight to the truck
		// must not hitch the trailer, even after 1.1 seconds.
		Play.Touch (play, "WrongCollider");
		play.carControllers.gameObject.SendMessage ("OnTriggerEnter", stand.centerColliders.GetComponent<Collider> ());
		play.carControllers.gameObject.SendMessage ("OnTriggerEnter", stand.centerColliders.GetComponent<Collider> ());
		Engine.Run (1.1f);
		Assert.False (Play.Truck (play).trailer.activeSelf);
		Play.Touch (play, "WrongCollider", 1, "OnTriggerExit");
		// Once the wrong side is left, the first centre touch hides the wrong-side colliders, but
		// only the second, followed by time, hitches.
		Play.Touch (play, "CenterCollider");
		Assert.False (stand.wrongSideColliders.activeSelf);
		Play.Touch (play, "CenterCollider");
		Engine.Run (1.1f);
		Assert.True (Play.Truck (play).trailer.activeSelf);
		// A hitch copies the stand's texture to the truck, hides the stand's parent and moves both
		// the arrow and the objective count to 1.
		Assert.Same (stand.trailerMaterial.mainTexture, Play.Truck (play).trailerMaterial.mainTexture);
		Assert.False (stand.transform.parent.gameObject.activeSelf);
		Assert.Equal (1, play.ArrowPointerScript.count);
		Assert.Equal (1, goals.count);
	}

	[Fact]
	public void DroppingLeavesTheTrailerAtTheStationAndTheNextHitchTakesTheConnectStand ()
	{
		GamePlay play = Play.Level (1);
		TargetObjectives goals = Play.Station (play, 0);
		Transform station = goals.Objective ();
		Vector3 towed = Play.Truck (play).trailer.transform.position;
		// The dropped trailer must appear where the towed one was and carry its texture, and the
		// station's particles must switch off.
		Play.Touch (play, "DisconnectTrailer", 2);
		Engine.Run (1.1f);
		TrailerHandler dropped = station.GetComponentInChildren<TrailerHandler> ();
		Play.Same (towed, dropped.transform.position);
		Assert.Same (Play.Truck (play).trailerMaterial.mainTexture, dropped.trailerMaterial.mainTexture);
		Assert.False (Play.Truck (play).trailer.activeSelf);
		Assert.False (station.GetComponent<StationHandeler> ().particalsParent.activeSelf);
		Assert.Equal (1, goals.count);
		// After the drop, the current objective is the connect stand, and hitching there hides it
		// while the dropped trailer stays active.
		Transform connect = goals.Objective ();
		Play.Touch (play, "CenterCollider", 2);
		Engine.Run (1.1f);
		Assert.False (connect.gameObject.activeSelf);
		Assert.True (dropped.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ParkingMovesTheTruckToTheStationAndTakesControl ()
	{
		GamePlay play = Play.Level (1);
		TargetObjectives goals = Play.Station (play, 3);
		Transform station = goals.Objective ();
		// The station's parent is moved so the final position check proves the truck is placed on
		// the station wherever it sits.
		station.parent.position = new Vector3 (3, 0, 7);
		// A single ParkTruck touch leaves control with the player, and only the second one parks
		// the truck and clears the level.
		Play.Touch (play, "ParkTruck");
		Engine.Run (1.1f);
		Assert.True (play.carControllers.canControl);
		Play.Touch (play, "ParkTruck");
		Engine.Run (1.1f);
		Play.Same (station.position, play.carControllers.transform.position);
		Assert.False (play.carControllers.canControl);
		Assert.True (GameConstantLocal.LevelCleared);
	}

	[Fact]
	public void RefuellingChargesTheMissingFuelAndHandsBackControl ()
	{
		// Cash is seeded before the level loads so the charge can be traced: with half the fuel
		// missing the deduction reads -350, leaving 1000 - 350 = 650.
		GamePlay play = Play.Level (1, () => PlayerPrefs.SetInt ("CurrentCash", 1000));
		var station = Play.Station (play, 2).Objective ().GetComponent<StationHandeler> ();
		Transform attendant = station.fuelPerson.transform.GetChild (0);
		Camera main = play.rccCameraScript.GetComponentInChildren<Camera> ();
		StationCam stationCam = Object.FindObjectOfType<StationCam> ();
		play.fuelFillAmount = 0.5f;
		Play.Touch (play, "FillGas", 2);
		Assert.True (GameConstantLocal.pauseFuel);
		// After 1.3 seconds the truck sits on the station, the station camera replaces the main
		// one, and the attendant follows the truck's fuel path with FillFuel set.
		Engine.Run (1.3f);
		Play.Same (station.transform.position, play.carControllers.transform.position);
		Assert.True (!main.enabled && stationCam.GetComponent<Camera> ().enabled);
		Assert.Same (Play.Truck (play).fuelWaypoint, attendant.GetComponent<SWS.splineMove> ().pathContainer);
		Assert.True (attendant.GetComponent<PassengersAi> ().anim.GetBool ("FillFuel"));
		// Fuel is full and the deduction is shown before the stored cash changes, which happens
		// within the next 2 seconds.
		Engine.Run (13);
		Assert.Equal ("-350", play.deductionAnimContainer.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text);
		Assert.Equal (1, play.fuelFillAmount);
		Engine.Run (2);
		Assert.Equal (650, PlayerPrefs.GetInt ("CurrentCash"));
		Assert.Equal ("x 650", play.currentCash.text);
		// One second later the attendant walks the return path, fuel drain resumes, control
		// returns and the objective count has reached 3.
		Engine.Run (1);
		Assert.Same (station.fuelReturnPath, attendant.GetComponent<SWS.splineMove> ().pathContainer);
		Assert.True (attendant.GetComponent<PassengersAi> ().anim.GetBool ("Walk"));
		Assert.True (!GameConstantLocal.pauseFuel && play.carControllers.canControl && stationCam.animCam);
		Assert.Equal (3, play.targetObjective.GetComponent<TargetObjectives> ().count);
		// The recorded local position lets the test check that the station camera pulls its z
		// below a hundredth of that value while the main camera is restored.
		Vector3 away = stationCam.transform.localPosition;
		Engine.Run (6);
		Assert.True (main.enabled && !stationCam.GetComponent<Camera> ().enabled && !stationCam.animCam);
		Assert.True (stationCam.transform.localPosition.z < away.z / 100);
	}

	[Fact]
	public void ForkliftStationsLoadUnloadAndPark ()
	{
		GamePlay play = Play.Level (2);
		TargetObjectives goals = Play.Station (play, 1);
		var load = goals.Objective ().GetComponent<StationHandeler> ();
		TrailerHandler trailer = load.GetComponentInChildren<TrailerHandler> ();
		// The load station's trailer shows its slope with both collider sets hidden, and the
		// forklift is placed at the station's second child with three boxes counted.
		Assert.True (trailer.slope.activeSelf && !trailer.centerColliders.activeSelf && !trailer.wrongSideColliders.activeSelf);
		Transform fork = load.rccCameraScript.playerCar;
		Play.Same (load.transform.GetChild (1).position, fork.position);
		Assert.True (fork.GetComponent<RCC_CarControllerV3> ().semiAutomaticGear);
		Assert.Equal (3, load.objectToBeLoadedParent.childCount);
		Assert.Equal (3, GameConstantLocal.noOfLoadedObjects);
		Assert.False (play.carControllers.canControl);
		Assert.False (play.rccCameraScript.GetComponentInChildren<Camera> ().enabled);
		Assert.True (GameConstantLocal.pauseFuel && play.lifterThrottle.activeSelf);
		Assert.Equal ("Load the Boxes in the Trailer.", play.objectiveStatemenText.text);

		// Advancing moves to the unload station, which must hold the same trailer by name, with
		// the first box hidden and only the first drop point active.
		goals.updateCount (true, true);
		Engine.Run (0.04f);
		var unload = goals.Objective ().GetComponent<StationHandeler> ();
		Assert.Equal (trailer.name, unload.GetComponentInChildren<TrailerHandler> ().name);
		Assert.Equal (3, unload.objectToBeLoadedParent.childCount);
		Assert.False (unload.objectToBeLoadedParent.GetChild (0).GetChild (0).gameObject.activeSelf);
		Assert.True (unload.objectsDropPoints.GetChild (0).gameObject.activeSelf && !unload.objectsDropPoints.GetChild (1).gameObject.activeSelf);
		Assert.Equal ("Unload the Boxes from the Trailer.", play.objectiveStatemenText.text);

		// pauseFuel is cleared first, so the next assertion shows that the park step sets it
		// again.
		GameConstantLocal.pauseFuel = false;
		goals.updateCount (true, true);
		Engine.Run (0.04f);
		Assert.True (GameConstantLocal.pauseFuel);
		Assert.Equal ("Park the Forklifter.", play.objectiveStatemenText.text);
	}

	[Fact]
	public void ObjectivesAdvanceInOrderAndTheLastClearsTheLevel ()
	{
		GamePlay play = Play.Level (1);
		TargetObjectives goals = Play.Station (play, 0);
		Transform stations = play.targetObjective.transform.GetChild (0);
		// A false advance makes child 1 current and child 0 next; two more advances point next at
		// child 3, and only the third full advance clears the level.
		goals.updateCount (false, false);
		Assert.Same (stations.GetChild (1), goals.Objective ());
		Assert.Same (stations.GetChild (0), goals.getNextObjective ());
		goals.updateCount (true, false);
		goals.updateCount (true, true);
		Assert.Same (stations.GetChild (3), goals.getNextObjective ());
		Assert.False (GameConstantLocal.LevelCleared);
		goals.updateCount (true, true);
		Assert.True (GameConstantLocal.LevelCleared);
		Engine.Run (2);
		Assert.Equal (Scenes.GameOver, Play.Active);
	}

	[Fact]
	public void ArrowTurnsToItsPointAndMovesOn ()
	{
		GamePlay play = Play.Level (1);
		ArrowPointer arrow = play.ArrowPointerScript;
		// Time must pass before the arrow faces points[0]; touching it raises count to 1 and turns
		// it toward points[1].
		Engine.Run (0.04f);
		Play.Same ((arrow.points [0].position - arrow.transform.position).normalized, arrow.transform.rotation * Vector3.forward);
		Play.Touch (play, "ArrowPointer");
		Engine.Run (0.04f);
		Assert.Equal (1, arrow.count);
		Play.Same ((arrow.points [1].position - arrow.transform.position).normalized, arrow.transform.rotation * Vector3.forward);
	}
}
