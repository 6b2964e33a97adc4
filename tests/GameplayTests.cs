/*
 * Drives the gameplay scene through its button handlers and checks the scene objects, saved
 * preferences and GameConstantLocal statics that result. Each test opens a fresh scene with
 * Play.Level, which wipes the engine and preferences and runs an optional setup before the scene
 * starts. Time is then advanced with Engine.Run, so each timed effect (fuel use, alerts, delayed
 * scene loads) is checked after a set number of simulated seconds. Objects are reached by child
 * position in the built hierarchy, so the tests depend on that order.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameplayTests
{
	[Fact]
	public void LevelStartPlacesTheFrozenTruckSpawnsHiddenStationsAndShowsTheMission ()
	{
		// The setup runs before the scene loads, so the starting cash and the tilt choice are what
		// the level shows and applies.
		GamePlay play = Play.Level (1, () => {
			PlayerPrefs.SetInt ("CurrentCash", 500);
			PlayerPrefs.SetString ("MobileControlType", "Tilt");
		});
		Transform truck = play.carControllers.transform;
		// Level 1 starts the truck at child 0 of positionManager; level 2 uses child 1.
		Play.Same (play.positionManager.GetChild (0).position, truck.position);
		// The truck stays kinematic until the mission OK frees it.
		Assert.True (truck.GetComponent<Rigidbody> ().isKinematic);
		Assert.Same (truck, play.rccCameraScript.playerCar);
		Transform stations = play.targetObjective.transform.GetChild (0);
		Assert.Equal (new[] { "Disconnect Station", "Connect Station", "Fuel Station", "Park Station" }, Enumerable.Range (0, 4).Select (i => stations.GetChild (i).name));
		// All four stations start hidden; the mission OK reveals the first.
		Assert.All (Enumerable.Range (0, 4), i => Assert.False (stations.GetChild (i).gameObject.activeSelf));
		// D#1 and C#2 use slot 1, F#3 slot 0, PT#4 slot 3.
		int[] slots = { 1, 1, 0, 3 };
		for (int i = 0; i < 4; i++)
			Play.Same (play.levelsPositionsContainer.GetChild (i).GetChild (slots [i]).position, stations.GetChild (i).position);
		Assert.True (play.missionScreen.activeSelf);
		Assert.Equal ("Level 1", play.levelNo.text);
		// Fuel starts at 0.9 of a tank, not 1.
		Assert.Equal (0.9f, play.fuelBar.fillAmount);
		Assert.Equal ("x 500", play.currentCash.text);
		Assert.True (play.mobileTiltSteer.enabled && !play.mobileTouchSteer.enabled && !play.mobileSteerWheel.enabled);
		Assert.True (play.rccSettings.useAccelerometerForSteering && !play.rccSettings.useSteeringWheelForSteering);
		Assert.True (Play.Truck (play).trailer.activeSelf && Play.Truck (play).trailer.GetComponent<Rigidbody> ().isKinematic);
		// The test does not fix the skybox set: it reads its index back from the skybox in use,
		// and the road and tree textures must come from that same index.
		int set = Array.IndexOf (play.skyBoxMaterials, RenderSettings.skybox);
		Assert.Same (play.roadTexture [set], play.roadMaterial.mainTexture);
		Assert.Same (play.tree1Texture [set], play.tree1Material.mainTexture);
	}

	[Fact]
	public void LaterLevelsStartAtTheirOwnPointWithoutTrailer ()
	{
		GamePlay play = Play.Level (2);
		Play.Same (play.positionManager.GetChild (1).position, play.carControllers.transform.position);
		Assert.False (Play.Truck (play).trailer.activeSelf);
		Assert.Equal ("Level 2", play.levelNo.text);
	}

	[Fact]
	public void MissionOkFreesTheTruckShowsTheFirstStationAndStartsFuelUse ()
	{
		GamePlay play = Play.Level (1);
		play.onClickObjectiveok ();
		Engine.Run (0.1f);
		Assert.False (play.carControllers.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (Play.Truck (play).trailer.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (play.missionScreen.activeSelf);
		Assert.True (play.targetObjective.transform.GetChild (0).GetChild (0).gameObject.activeSelf);
		Assert.True (play.objectiveStatemenScreen.activeSelf);
		Assert.Equal ("Follow the arrow and Park the Trailer", play.objectiveStatemenText.text);
		play.EngineButton ();
		// With the engine on, eight seconds take the tank from 0.9 to 0.89, compared to three
		// decimals, and the objective text has closed by then.
		Engine.Run (8);
		Assert.False (play.objectiveStatemenScreen.activeSelf);
		Assert.Equal (0.89f, play.fuelFillAmount, 3);
	}

	[Fact]
	public void EngineButtonSwitchesTextSpriteIndicatorAndTruckPart ()
	{
		GamePlay play = Play.Level (1);
		GameObject part = play.carControllers.transform.GetChild (5).gameObject;
		Text label = play.engineButtonImage.transform.GetChild (0).GetComponent<Text> ();
		play.EngineButton ();
		Assert.Equal ("Stop", label.text);
		Assert.Same (play.engineButtonSprits [1], play.engineButtonImage.sprite);
		// Engine on shows child 5 of the truck and hides the off indicator; engine off reverses
		// both.
		Assert.True (part.activeSelf && !play.engineOnIndicator.activeSelf);
		play.EngineButton ();
		Assert.Equal ("Start", label.text);
		Assert.Same (play.engineButtonSprits [0], play.engineButtonImage.sprite);
		Assert.True (!part.activeSelf && play.engineOnIndicator.activeSelf);
		play.TurnOnEngine ();
		Assert.True (play.engineButtonImage.transform.GetChild (1).gameObject.activeSelf);
	}

	[Fact]
	public void LowFuelRaisesTheAlertAndEmptyFuelEndsTheGame ()
	{
		GamePlay play = Play.Level (1);
		play.onClickObjectiveok ();
		play.EngineButton ();
		Animator meter = play.fuelBar.transform.parent.GetComponent<Animator> ();
		// At 0.205 of a tank, six seconds of engine time start the meter animation and the
		// low-fuel sound; at 0.055 the run sets gameOver, and the GameOver scene loads only after
		// two more seconds.
		play.fuelFillAmount = 0.205f;
		Engine.Run (6);
		Assert.True (meter.GetBool ("Start") && play.fuelLowSound.isPlaying);
		play.fuelFillAmount = 0.055f;
		Engine.Run (6.1f);
		Assert.True (GameConstantLocal.gameOver);
		Engine.Run (2);
		Assert.Equal (Scenes.GameOver, Play.Active);
	}

	[Fact]
	public void FuelDropsOnlyWithTheEngineOnUnpausedAndTheBarEasesAndTheAlertStops ()
	{
		GamePlay play = Play.Level (1);
		play.onClickObjectiveok ();
		// Without the engine started, six seconds use no fuel; the same holds while paused and
		// while pauseFuel is set.
		Engine.Run (6);
		Assert.Equal (0.9f, play.fuelFillAmount);
		play.EngineButton ();
		play.onClickPause ();
		Engine.Run (6);
		Assert.Equal (0.9f, play.fuelFillAmount);
		play.onClickResume ();
		GameConstantLocal.pauseFuel = true;
		Engine.Run (6);
		Assert.Equal (0.9f, play.fuelFillAmount);
		GameConstantLocal.pauseFuel = false;
		// Fuel at 0.5 turns the forced Start flag back off, and the bar, which showed 0.9, only
		// moves toward 0.5 over six seconds, hence a range instead of an exact value.
		Animator meter = play.fuelBar.transform.parent.GetComponent<Animator> ();
		meter.SetBool ("Start", true);
		play.fuelFillAmount = 0.5f;
		Engine.Run (6);
		Assert.False (meter.GetBool ("Start"));
		Assert.InRange (play.fuelBar.fillAmount, 0.5f, 0.89f);
	}

	[Fact]
	public void GearAlternatesReverseAndDriveOnEveryVehicle ()
	{
		GamePlay play = Play.Level (1);
		GameObject drive = play.gearButton.transform.GetChild (0).gameObject, reverse = play.gearButton.transform.GetChild (1).gameObject;
		// The first press goes from drive to reverse (gear -1, direction 0); the second returns to
		// gear 0 and direction 1, each with its own sound and button child.
		play.ChangeGear ();
		Assert.Equal (-1, play.carControllers.currentGear);
		Assert.Equal (0, GameConstantLocal.gearDirection);
		Assert.True (!drive.activeSelf && reverse.activeSelf && play.gearDownSound.isPlaying);
		play.ChangeGear ();
		Assert.Equal (0, play.carControllers.currentGear);
		Assert.Equal (1, GameConstantLocal.gearDirection);
		Assert.True (drive.activeSelf && !reverse.activeSelf && play.gearUpSound.isPlaying);
	}

	[Fact]
	public void PauseResumeRestartAndMainMenu ()
	{
		// A playing MenuSound source that survives loads is made before the level opens, and the
		// level must stop it; MasterVolume 0.7 is what resume and restart put back on the
		// listener.
		GamePlay play = Play.Level (1, () => {
			PlayerPrefs.SetFloat ("MasterVolume", 0.7f);
			var music = new GameObject ("MenuSound").AddComponent<AudioSource> ();
			music.Play ();
			Object.DontDestroyOnLoad (music);
		});
		AudioSource menuMusic = GameObject.Find ("MenuSound").GetComponent<AudioSource> ();
		Assert.False (menuMusic.isPlaying);
		play.onClickPause ();
		Assert.True (Time.timeScale == 0 && AudioListener.volume == 0 && play.pauseMenu.activeSelf);
		play.onClickResume ();
		Assert.True (Time.timeScale == 1 && AudioListener.volume == 0.7f && !play.pauseMenu.activeSelf);
		play.onClickPause ();
		// Restart from a paused game must undo the pause itself, and the loading screen stays up
		// until the reload 0.04 s later brings a new GamePlay.
		play.onClickRestart ();
		Assert.True (Time.timeScale == 1 && AudioListener.volume == 0.7f && play.loadingScreen.activeSelf);
		Engine.Run (0.04f);
		GamePlay restarted = Object.FindObjectOfType<GamePlay> ();
		Assert.NotSame (play, restarted);
		restarted.onClickPause ();
		// Going to the main menu restarts the kept menu music.
		restarted.onClickMainMenu ();
		Engine.Run (0.04f);
		Assert.Equal (Scenes.MainMenu, Play.Active);
		Assert.True (menuMusic.isPlaying && AudioListener.volume == 0.7f);
	}

	[Fact]
	public void SteeringChoicesAreSavedShownAndSet ()
	{
		GamePlay play = Play.Level (1);
		// Each toggle stores its choice, enables one steering component and sets the two
		// rccSettings flags to match; touch turns both flags off.
		play.ToggleSteerControl ();
		Assert.Equal ("SteerWheel", PlayerPrefs.GetString ("MobileControlType"));
		Assert.True (play.mobileSteerWheel.enabled && !play.mobileTouchSteer.enabled && !play.mobileTiltSteer.enabled);
		Assert.True (play.rccSettings.useSteeringWheelForSteering && !play.rccSettings.useAccelerometerForSteering);
		play.ToggleTiltControl ();
		Assert.True (play.mobileTiltSteer.enabled && !play.mobileSteerWheel.enabled);
		Assert.True (play.rccSettings.useAccelerometerForSteering && !play.rccSettings.useSteeringWheelForSteering);
		play.ToggleTouchControl ();
		Assert.Equal ("Touch", PlayerPrefs.GetString ("MobileControlType"));
		Assert.True (play.mobileTouchSteer.enabled && !play.mobileTiltSteer.enabled);
		Assert.False (play.rccSettings.useAccelerometerForSteering || play.rccSettings.useSteeringWheelForSteering);
	}

	[Fact]
	public void RefillScreensChargeTheirRatesAndOkFillsTheTank ()
	{
		GamePlay play = Play.Level (1);
		play.fuelFillAmount = 0.5f;
		// GamePlay's screen quotes 350 and the truck controller's 250 on the same text; the
		// truck's OK fills play.fuelFillAmount and closes the shared screen, so both act on one
		// tank.
		play.ActivateRefilFuelScreen ();
		Assert.Equal ("Fuel Refil Charges 350", play.fuelRefilText.text);
		Assert.True (play.fuelRefilScreen.activeSelf);
		Play.Truck (play).ActivateRefilFuelScreen ();
		Assert.Equal ("Fuel Refil Charges 250", play.fuelRefilText.text);
		Play.Truck (play).OnClickFuelRefilOk ();
		Assert.True (play.fuelFillAmount == 1 && !play.fuelRefilScreen.activeSelf);
		play.fuelFillAmount = 0.5f;
		play.OnClickFuelRefilOk ();
		Assert.Equal (1, play.fuelFillAmount);
	}
}
