// Stand-ins for the outside assets that the game's scripts call: the vehicle controller (RCC_*),
// the waypoint mover (SWS), the screen fader (Fader, DefaultScreenFader) and the ads manager
// (AdsManagerKG). Plain stand-ins with only the members the scripts use: nothing drives, walks,
// fades or shows an ad here.
using System;
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool canControl = true;
	public bool semiAutomaticGear;
	public int currentGear;

	// Started by name; sets the gear that it is given.
	IEnumerator ChangingGear (int gear)
	{
		currentGear = gear;
		yield break;
	}
}

public class RCC_Demo : MonoBehaviour
{
	public RCC_CarControllerV3[] selectableVehicles;
}

public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
}

public class RCC_Settings : UnityEngine.Object
{
	public bool useAccelerometerForSteering;
	public bool useSteeringWheelForSteering;
}

namespace SWS
{
	public class PathManager : MonoBehaviour
	{
	}

	public class splineMove : MonoBehaviour
	{
		public PathManager pathContainer;
		public bool onStart;
		public bool moveToPath;

		public void SetPath (PathManager newPath)
		{
			pathContainer = newPath;
		}
	}
}

public class Fader
{
	public static Fader Instance { get; private set; }

	public static void SetupAsDefaultFader ()
	{
		Instance = Instance ?? new Fader ();
	}

	public Fader FadeIn (float duration) => this;
	public Fader Pause (float duration) => this;
	public Fader FadeOut (float duration) => this;
}

public class DefaultScreenFader : MonoBehaviour
{
}

/// <summary>
/// No ad network: each call writes what would have been shown. It never finds a rewarded video
/// nor reports one watched by itself; only a test's own call sets those flags.
/// </summary>
public class AdsManagerKG : MonoBehaviour
{
	public static bool rewardedVideoAvailability;
	public static bool rewardedVideoCallBackReturned;
	public static bool rewardedVideoCompleted;

	// The manager lives across scene loads.
	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
	}

	static void Say (string what) => Console.WriteLine ("[ads] " + what);

	public static void ShowBanner () => Say ("shows the banner");
	public static void HideBanner () => Say ("hides the banner");
	public static void ShowStaticInterstitial () => Say ("shows a static interstitial");
	public static void ShowVideoInterstitial () => Say ("shows a video interstitial");
	public static void CheckRewardedVideoInterstitialAvailablity () => Say ("looks for a rewarded video");
	public static void ShowRewardedVideoInterstitial () => Say ("shows a rewarded video");
}
