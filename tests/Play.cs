/*
 * Helpers the tests share. Scene resets the global state the game reads (engine, preferences,
 * listener volume, ads flags, GameConstantLocal), runs the caller's setup, installs the scene
 * builders and loads the build index, then runs 0.04 s so the pending load flushes before it
 * returns the first object of the asked type. Because this state is global, the assembly attribute
 * turns off parallel tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts the player afresh and opens a scene through the example's builders.</summary>
static class Play
{
	public static T Scene<T> (int buildIndex, Action before = null) where T : Object
	{
		Engine.Restart ();
		PlayerPrefs.DeleteAll ();
		AudioListener.volume = 1;
		AdsManagerKG.rewardedVideoAvailability = AdsManagerKG.rewardedVideoCallBackReturned = AdsManagerKG.rewardedVideoCompleted = false;
		// Each public GameConstantLocal field gets a new default of its type, so flags such as
		// gameOver don't carry over from an earlier test.
		foreach (var field in typeof(GameConstantLocal).GetFields ())
			field.SetValue (null, Activator.CreateInstance (field.FieldType));
		// The setup runs after the reset and before the load, so what it sets is in place when the
		// scene starts.
		before?.Invoke ();
		Scenes.Install ();
		SceneManager.LoadScene (buildIndex);
		Engine.Run (0.04f);
		return Object.FindObjectOfType<T> ();
	}

	public static GamePlay Level (int levelId, Action before = null) => Scene<GamePlay> (Scenes.Gameplay, () => {
		GameConstantLocal.LevelId = levelId;
		before?.Invoke ();
	});

	public static TruckColliderController Truck (GamePlay play) => play.carControllers.GetComponent<TruckColliderController> ();

	// Mission OK, then the stations before the given one done as the scripts' own objectives count.
	public static TargetObjectives Station (GamePlay play, int station)
	{
		play.onClickObjectiveok ();
		Engine.Run (0.04f);
		var goals = play.targetObjective.GetComponent<TargetObjectives> ();
		// Each call counts one station done, so station 2 leaves the first two counted.
		for (int i = 0; i < station; i++)
			goals.updateCount (true, true);
		Engine.Run (0.04f);
		return goals;
	}

	public static void Touch (GamePlay play, string tag, int times = 1, string message = "OnTriggerEnter") =>
		Program.Touch (play.carControllers.gameObject, tag, times, message);

	public static void Same (Vector3 expected, Vector3 actual)
	{
		Vector3 d = expected - actual;
		// A squared distance under 1e-4 means the points lie within 0.01 of each other.
		Xunit.Assert.True (d.x * d.x + d.y * d.y + d.z * d.z < 1e-4, expected + " != " + actual);
	}

	public static int Active => SceneManager.GetActiveScene ().buildIndex;

	// What the device and the ads stand-in wrote while the action ran.
	public static string Output (Action action)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter ();
		Console.SetOut (log);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}
}
