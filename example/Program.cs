/*
 * Plays one session of the game's scripts without a Unity player. It installs the scene builders,
 * seeds the cash, loads scenes, advances time with Engine.Run, calls button handlers directly and
 * sends the trigger messages the truck would get, printing what the UI shows after each step.
 * Level 1 is cleared by dropping the trailer, hitching one, refuelling and parking. Level 2 is
 * left running until the fuel meter's animator is set and then until the gameplay scene is left.
 * Each printed line is read only after enough frames have run for the coroutines and scene loads
 * it depends on.
 */
using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays Unity's part. It loads the intro, runs frames, delivers the player's clicks and
/// the trigger messages that Unity's physics would send, and prints what the screen shows.
/// </summary>
public static class Program
{
	static void Main ()
	{
		// Install has to come before the first LoadScene, because the objects of each scene are
		// built only from the sceneLoaded handler it subscribes.
		Scenes.Install ();
		PlayerPrefs.SetInt ("CurrentCash", 1000);
		SceneManager.LoadScene (Scenes.Intro);
		// The player loop applies a pending scene load at the end of a frame, so frames have to
		// run before Find can see the intro's objects; Run(1) is 50 frames of 0.02 s.
		Engine.Run (1);
		Say ("intro: menu music playing " + GameObject.Find ("MenuSound").GetComponent<AudioSource> ().isPlaying);
		Say ("main menu: scene " + SceneManager.GetActiveScene ().buildIndex);

		// Scene 1, the main menu, has no script; its Play button opens level selection.
		SceneManager.LoadScene (Scenes.LevelSelect);
		Engine.Run (1);
		var selection = Object.FindObjectOfType<LevelSelection> ();
		Say ($"level selection: {selection.levelNo.text}, next shown {selection.nextButton.activeSelf}, previous shown {selection.prevButton.activeSelf}");
		selection.onClickLevel (1);
		selection.OnClickSelect ();
		Engine.Run (0.1f);

		GamePlay play = StartLevel ();
		var truck = play.carControllers.gameObject;
		GameObject towed = truck.GetComponent<TruckColliderController> ().trailer;
		// Touch sends one message per truck collider, so times 2 stands for two colliders of the
		// truck entering the same trigger.
		Touch (truck, "DisconnectTrailer", 2);
		Engine.Run (1.1f);
		Say ($"trailer dropped: towed trailer shown {towed.activeSelf}, objective '{play.objectiveStatemenText.text}'");
		Touch (truck, "WrongCollider", 1);
		Say ("wrong side touched: warning shown " + play.wrongSideText.activeSelf);
		Touch (truck, "WrongCollider", 1, "OnTriggerExit");
		Say ("wrong side left: warning shown " + play.wrongSideText.activeSelf);
		// The current objective is read before the hitch, so the next printed line shows whether
		// that same station is still shown afterwards.
		Transform connect = play.targetObjective.GetComponent<TargetObjectives> ().Objective ();
		Touch (truck, "CenterCollider", 2);
		Engine.Run (1.1f);
		Say ($"trailer hitched: towed trailer shown {towed.activeSelf}, objective '{play.objectiveStatemenText.text}', connect station shown {connect.gameObject.activeSelf}");
		// The fuel level is taken before refuelling, so the printed value is the level at which
		// the charge was made.
		float fuel = play.fuelFillAmount;
		Touch (truck, "FillGas", 2);
		Engine.Run (14.3f);
		Say ($"refuelling at fuel {fuel:F2}: charge popup '{play.deductionAnimContainer.transform.GetChild (0).GetChild (0).GetComponent<UnityEngine.UI.Text> ().text}', cash {play.currentCash.text}");
		Engine.Run (2);
		Say ($"charge paid: cash {play.currentCash.text}, fuel {play.fuelFillAmount:F2}");
		Engine.Run (3);
		Say ($"refuelled: objective '{play.objectiveStatemenText.text}', truck can drive {play.carControllers.canControl}");
		Engine.Run (6);
		Touch (truck, "ParkTruck", 2);
		Engine.Run (1.1f);
		Say ("truck parked: level cleared " + GameConstantLocal.LevelCleared);
		Engine.Run (2);

		var over = Object.FindObjectOfType<GameOVer> ();
		Say ($"game over: cleared panel {over.levelCleared.activeSelf}, mission {over.missionColpletion.text}, coach bonus {over.coachBonus.text}, time bonus {over.timeBonus.text}, total {over.total.text}, cash {over.currentCash.text}");
		over.OnClickNext ();
		Engine.Run (0.1f);

		play = StartLevel ();
		// Time advances in six-second runs of 0.1 s frames until the fuel meter's Animator has its
		// Start bool set. The second loop then keeps running until the active scene is no longer
		// Gameplay.
		while (!play.fuelBar.transform.parent.GetComponent<Animator> ().GetBool ("Start"))
			Engine.Run (6, 0.1f);
		Say ($"low fuel alert: fuel {play.fuelFillAmount:F2}, alarm playing {play.fuelLowSound.isPlaying}");
		while (SceneManager.GetActiveScene ().buildIndex == Scenes.Gameplay)
			Engine.Run (6, 0.1f);
		Engine.Run (1);
		over = Object.FindObjectOfType<GameOVer> ();
		Say ($"game over: '{over.timesUpText.text}'");
		over.OnClickMainMenu ();
		Engine.Run (1);
		Say ("main menu: scene " + SceneManager.GetActiveScene ().buildIndex);

		// The store's back button returns to the build index in storeScene, so the printed scene
		// here should be the main menu.
		GameConstantLocal.storeScene = Scenes.MainMenu;
		SceneManager.LoadScene (Scenes.Store);
		Engine.Run (1);
		var store = Object.FindObjectOfType<Store> ();
		Say ($"store: cash {store.currentCash.text}");
		store.onClickBack ();
		Engine.Run (1);
		Say ("back from the store: scene " + SceneManager.GetActiveScene ().buildIndex);
	}

	/// <summary>
	/// Finds the level's GamePlay, prints the mission screen, then dismisses the objective screen
	/// and starts the engine. It runs one short frame run before reading the objective text and the
	/// engine button's label.
	/// </summary>
	static GamePlay StartLevel ()
	{
		var play = Object.FindObjectOfType<GamePlay> ();
		Say ($"gameplay: mission screen '{play.levelNo.text}', fuel {play.fuelBar.fillAmount:F2}, cash {play.currentCash.text}, trailer hitched {play.carControllers.GetComponent<TruckColliderController> ().trailer.activeSelf}");
		play.onClickObjectiveok ();
		play.EngineButton ();
		Engine.Run (0.1f);
		Say ($"mission ok: objective '{play.objectiveStatemenText.text}', engine button '{play.engineButtonImage.transform.GetChild (0).GetComponent<UnityEngine.UI.Text> ().text}'");
		return play;
	}

	// Unity's physics sends the truck one message for each of its colliders that enters or leaves
	// the trigger with this tag that it drives into: the current objective's own, else the first active one.
	public static void Touch (GameObject truck, string tag, int times = 1, string message = "OnTriggerEnter")
	{
		var goals = Object.FindObjectOfType<TargetObjectives> ();
		StationHandeler station = goals ? goals.Objective ().GetComponent<StationHandeler> () : null;
		// Only colliders on objects active in the scene are found, so triggers on hidden stations
		// or prefabs are never chosen.
		Collider[] triggers = Object.FindObjectsOfType<Collider> ().Where (c => c.CompareTag (tag)).ToArray ();
		// With no objective, station is null and the first tagged trigger found is used. If no
		// collider carries the tag, triggers [0] throws.
		Collider trigger = triggers.FirstOrDefault (c => station && c.GetComponentInParent<StationHandeler> () == station) ?? triggers [0];
		for (int i = 0; i < times; i++)
			truck.SendMessage (message, trigger);
	}

	static void Say (string line) => Console.WriteLine ("> " + line);
}
