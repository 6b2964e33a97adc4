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
		foreach (var field in typeof(GameConstantLocal).GetFields ())
			field.SetValue (null, Activator.CreateInstance (field.FieldType));
		before?.Invoke ();
		Scenes.Install ();
		SceneManager.LoadScene (buildIndex);
		Engine.Run (0.04f);
		return Object.FindObjectOfType<T> ();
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
