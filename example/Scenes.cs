/*
 * Builds each scene's contents in code, keyed by build index, whenever a scene finishes loading
 * after Install has hooked the event. Each branch creates GameObjects with Obj and Add and wires
 * them into the public fields of that scene's scripts. Children are created in a fixed order,
 * because scripts and Program reach some of them by GetChild index. Objects made with Prefab are
 * flagged as assets, so they stay out of searches and the player loop until instantiated. Objects
 * created inactive wait for a script to show them. MainMenu has no case, so loading it builds
 * nothing.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds each scene's objects in code when the scripts load it, as the engine would
/// from its scene files. Only the fields that the scripts read are set; art is a blank placeholder.
/// Prefabs are kept out of the running scene until a script instantiates them.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These must equal the build indexes the scripts pass to SceneManager, since Build switches on
	/// scene.buildIndex.
	/// </summary>
	public const int Intro = 0, MainMenu = 1, LevelSelect = 2, Gameplay = 3, GameOver = 4, Store = 5;

	static bool installed;

	public static void Install ()
	{
		// The flag keeps a second Install from subscribing again, which would build every scene's
		// objects twice.
		if (!installed)
			SceneManager.sceneLoaded += (scene, mode) => Build (scene.buildIndex);
		installed = true;
	}

	static void Build (int buildIndex)
	{
		switch (buildIndex) {
		case Intro:
			var intro = Add<PrivevioGameScript> ("Intro");
			intro.menuSound = Add<AudioSource> ("MenuSound");
			// AdsMan is a prefab, so the AdsManagerKG added next does not get Awake yet: Awaken
			// finds the object not active in the scene (asset, no parent). Its DontDestroyOnLoad
			// runs only on a copy that a script instantiates.
			intro.AdsMan = Prefab ("AdsMan");
			intro.AdsMan.AddComponent<AdsManagerKG> ();
			break;
		case LevelSelect:
			BuildLevelSelection ();
			break;
		case Gameplay:
			BuildGameplay ();
			break;
		case GameOver:
			BuildGameOver ();
			break;
		case Store:
			var store = Add<Store> ("Store");
			store.buttonClick = Add<AudioSource> ("ButtonClick");
			store.currentCash = Add<Text> ("CurrentCash");
			store.PurchasedScreen = Obj ("PurchasedScreen", null, false);
			Add<Text> ("Message", Obj ("Panel", store.PurchasedScreen.transform).transform);
			store.screenFade = Add<Image> ("ScreenFade");
			store.loadingScreen = Obj ("LoadingScreen", null, false);
			store.loadingBar = Add<Image> ("LoadingBar", store.loadingScreen.transform);
			break;
		}
	}

	static void BuildLevelSelection ()
	{
		var selection = Add<LevelSelection> ("LevelSelection");
		selection.buttonClick = Add<AudioSource> ("ButtonClick");
		selection.levels = Obj ("Levels");
		// Twenty inactive children, where child i-1 is named Level i, for LevelSelection to show
		// one at a time.
		for (int i = 1; i <= 20; i++)
			Obj ("Level " + i, selection.levels.transform, false);
		selection.nextButton = Obj ("NextButton");
		selection.prevButton = Obj ("PreviousButton");
		selection.levelNo = Add<Text> ("LevelNo");
		selection.screenFade = Add<Image> ("ScreenFade");
		selection.loadingScreen = Obj ("LoadingScreen", null, false);
	}

	static void BuildGameplay ()
	{
		var play = Add<GamePlay> ("GamePlay");
		play.objectiveStatemenScreen = Obj ("ObjectiveStatement", null, false);
		play.objectiveStatemenText = Add<Text> ("Text", play.objectiveStatemenScreen.transform);
		play.wrongSideText = Obj ("WrongSideText");
		// Index 0 is the container trailer, which is also the one the disconnect station is given
		// to drop.
		play.trailers = new[] { Trailer ("Container Trailer"), Trailer ("Tanker Trailer") };
		play.targetObjective = Obj ("TargetObjectives", null, false);
		play.targetObjective.AddComponent<TargetObjectives> ();
		Obj ("Stations", play.targetObjective.transform, false);
		// Station prefabs are returned in the order C, D, F, L, PF, PT, U. The letter codes in
		// levelsToBeSpawned below are written in these letters.
		play.spawnableTruckPoints = Stations (play.trailers);
		play.levelsPositionsContainer = Obj ("LevelsPositions").transform;
		// Four positions with four slots each, all at world positions because the parents stay at
		// the origin. For example, Position 2 (i = 1), Slot 3 is placed at (130, 0, 100).
		for (int i = 0; i < 4; i++) {
			Transform position = Obj ("Position " + (i + 1), play.levelsPositionsContainer).transform;
			for (int slot = 0; slot < 4; slot++)
				Obj ("Slot " + slot, position).transform.position = new Vector3 (100 * i + 10 * slot, 0, 50 * (i + 1));
		}
		// Only levels 1 and 2 are described, each with four station codes.
		play.levelsToBeSpawned = new[] {
			new LevelsToBeSpawned { LevelNoToBeSpawned = "1", levelsPointsToBeSpawned = new[] { "D#1", "C#2", "F#3", "PT#4" } },
			new LevelsToBeSpawned { LevelNoToBeSpawned = "2", levelsPointsToBeSpawned = new[] { "C#1", "L#2", "U#3", "PF#4" } },
		};
		play.rccDemoScript = Add<RCC_Demo> ("RCCDemo");
		play.rccDemoScript.selectableVehicles = new[] { Truck () };
		play.rccCameraScript = Add<RCC_Camera> ("RCCCamera");
		play.rccCameraScript.enabled = false;
		Camera main = Add<Camera> ("MainCamera", play.rccCameraScript.transform);
		// The station camera is a child of the main camera and starts with its Camera and
		// StationCam disabled. Its GameObject stays active, so a tag search can still find it.
		Camera stationCamera = Add<Camera> ("StationCamera", main.transform);
		stationCamera.enabled = false;
		stationCamera.tag = "StationCamera";
		stationCamera.gameObject.AddComponent<StationCam> ().enabled = false;
		play.ArrowPointerScript = Add<ArrowPointer> ("Arrow");
		// The arrow aims at Slot 1 of each of the four positions, in position order.
		play.ArrowPointerScript.points = new Transform[4];
		for (int i = 0; i < 4; i++)
			play.ArrowPointerScript.points [i] = play.levelsPositionsContainer.GetChild (i).GetChild (1);
		Trigger ("Road Marker", null, "ArrowPointer");
		play.gearButton = Obj ("GearButton");
		Obj ("Drive", play.gearButton.transform);
		Obj ("Reverse", play.gearButton.transform, false);
		play.buttonClick = Add<AudioSource> ("ButtonClick");
		play.fuelLowSound = Add<AudioSource> ("FuelLowSound");
		play.gearUpSound = Add<AudioSource> ("GearUpSound");
		play.gearDownSound = Add<AudioSource> ("GearDownSound");
		play.positionManager = Obj ("PositionManager").transform;
		for (int i = 0; i < 2; i++)
			Obj ("Level " + (i + 1) + " Start", play.positionManager).transform.position = new Vector3 (0, 0, -20 * i);
		play.pauseMenu = Obj ("PauseMenu", null, false);
		play.missionScreen = Obj ("MissionScreen", null, false);
		play.levelNo = Add<Text> ("LevelNo", play.missionScreen.transform);
		play.levelStatement = Add<Text> ("LevelStatement", play.missionScreen.transform);
		play.rccSettings = new RCC_Settings ();
		play.mobileTouchSteer = Add<Image> ("TouchSteer");
		play.mobileTiltSteer = Add<Image> ("TiltSteer");
		play.mobileSteerWheel = Add<Image> ("SteerWheel");
		// The Animator goes on the fuel bar's parent, FuelMeter, which is where Program polls the
		// Start bool.
		play.fuelBar = Add<Image> ("FuelBar", Obj ("FuelMeter").transform);
		play.fuelBar.transform.parent.gameObject.AddComponent<Animator> ();
		play.currentCash = Add<Text> ("CurrentCash");
		play.engineButtonImage = Add<Image> ("EngineButton");
		// The label must be child 0 of the engine button, because Program reads the button text by
		// that index; Hint is child 1.
		Add<Text> ("Label", play.engineButtonImage.transform);
		Obj ("Hint", play.engineButtonImage.transform);
		play.engineButtonSprits = new[] { new Sprite { name = "Start" }, new Sprite { name = "Stop" } };
		play.engineOnIndicator = Obj ("EngineOnIndicator");
		play.deductionAnimContainer = Obj ("DeductionAnims");
		// The prefab is also inactive, and Instantiate copies that flag, so each copy starts
		// hidden. Program reads the charge from the first child of DeductionAnims and its child 0,
		// the place this Amount text has in every copy.
		play.deductionAnimPrefab = Prefab ("DeductionAnim");
		play.deductionAnimPrefab.SetActive (false);
		Add<Text> ("Amount", play.deductionAnimPrefab.transform);
		play.fuelRefilScreen = Obj ("FuelRefilScreen", null, false);
		play.fuelRefilText = Add<Text> ("Text", play.fuelRefilScreen.transform);
		play.lifterThrottle = Obj ("LifterThrottle");
		play.skyBoxMaterials = new[] { Blank ("Sky Day"), Blank ("Sky Dusk"), Blank ("Sky Night") };
		play.clifMaterial = Blank ("Cliff");
		play.groundMaterial = Blank ("Ground");
		play.roadMaterial = Blank ("Road");
		play.blockMaterial = Blank ("Block");
		play.tree1Material = Blank ("Tree");
		play.clifTexture = Textures ("Cliff");
		play.groundTexture = Textures ("Ground");
		play.roadTexture = Textures ("Road");
		play.blockTexture = Textures ("Block");
		play.tree1Texture = Textures ("Tree");
		play.screenFade = Add<Image> ("ScreenFade");
		play.loadingScreen = Obj ("LoadingScreen", null, false);
		play.loadingBar = Add<Image> ("LoadingBar", play.loadingScreen.transform);
		var follow = Add<SmoothCameraAdvanced> ("FollowCamera");
		follow.transform.position = new Vector3 (0, 20, -40);
		// These are private fields of SmoothCameraAdvanced, so they are set through reflection.
		// The camera starts out following the Level 1 start point.
		Set (follow, "target", play.positionManager.GetChild (0));
		Set (follow, "rotationDamping", 3f);
		Set (follow, "heightDamping", 2f);
	}

	// The truck: child 0 is the towed trailer, child 5 shows while the engine runs.
	static RCC_CarControllerV3 Truck ()
	{
		GameObject truck = Prefab ("Truck");
		truck.AddComponent<Rigidbody> ();
		var controller = truck.AddComponent<TruckColliderController> ();
		// The towed trailer starts hidden 8 units behind the truck; showing it is what Program
		// prints as hitched.
		controller.trailer = Obj ("Trailer", truck.transform, false);
		controller.trailer.transform.localPosition = new Vector3 (0, 0, -8);
		controller.trailer.AddComponent<Rigidbody> ();
		controller.trailerMaterial = Blank ("Towed Trailer");
		foreach (string part in new[] { "Body", "Wheels", "Lights", "Mirrors", "EngineSmoke" })
			Obj (part, truck.transform);
		// FuelWaypoints is added after the five parts, so it is child 6.
		controller.fuelWaypoint = Add<SWS.PathManager> ("FuelWaypoints", truck.transform);
		return truck.AddComponent<RCC_CarControllerV3> ();
	}

	static GameObject Trailer (string name)
	{
		GameObject trailer = Prefab (name);
		var handler = trailer.AddComponent<TrailerHandler> ();
		handler.slope = Obj ("Slope", trailer.transform, false);
		handler.openedDoors = Obj ("OpenedDoors", trailer.transform, false);
		handler.closedDoors = Obj ("ClosedDoors", trailer.transform);
		// These tags are the ones Program's Touch looks for when simulating the wrong side and the
		// hitch point.
		handler.wrongSideColliders = Trigger ("WrongSide", trailer.transform, "WrongCollider").gameObject;
		handler.centerColliders = Trigger ("Center", trailer.transform, "CenterCollider").gameObject;
		handler.loadTrigger = Obj ("LoadTrigger", trailer.transform);
		handler.trailerMaterial = Blank (name);
		handler.trailerMaterial.mainTexture = new Texture { name = name };
		return trailer;
	}

	// In the order of spawnableTruckPoints: C, D, F, L, PF, PT, U.
	static Transform[] Stations (GameObject[] trailers)
	{
		// One particles prefab is shared by all seven stations.
		GameObject particles = Prefab ("Particles");
		var connect = Station ("Connect Station", trailers);
		connect.connect = true;
		var disconnect = Station ("Disconnect Station", trailers);
		disconnect.disconnect = true;
		disconnect.TrailerToBeDisconnect = trailers [0];
		// Both the disconnect and park stations have a child named ParkingArea. Only the tag tells
		// them apart, and Touch also prefers the trigger under the current objective's station.
		Trigger ("ParkingArea", disconnect.transform, "DisconnectTrailer");
		var fuel = Station ("Fuel Station", trailers);
		fuel.fuel = true;
		Transform pumps = Obj ("Pumps", fuel.transform).transform;
		// Both pumps carry FillGas; Touch uses whichever is found first under the fuel station.
		Trigger ("Pump Front", pumps, "FillGas");
		Trigger ("Pump Back", pumps, "FillGas");
		fuel.fuelPerson = Obj ("FuelPerson", fuel.transform);
		GameObject attendant = Obj ("Attendant", fuel.fuelPerson.transform);
		// The attendant's mover starts disabled, and its PassengersAi is given the Animator it
		// triggers.
		attendant.AddComponent<SWS.splineMove> ().enabled = false;
		attendant.AddComponent<PassengersAi> ().anim = attendant.AddComponent<Animator> ();
		fuel.stationCamTransform = Obj ("StationCamPoint", fuel.transform).transform;
		fuel.stationCamTransform.localPosition = new Vector3 (6, 3, 4);
		fuel.mainCamTransForm = Obj ("MainCamPoint", fuel.transform).transform;
		fuel.mainCamTransForm.localPosition = new Vector3 (0, 6, -12);
		fuel.fuelReturnPath = Add<SWS.PathManager> ("ReturnPath", fuel.transform);
		var load = Forklift (Station ("Load Station", trailers));
		load.load = true;
		var parkFork = Station ("Park Fork Station", trailers);
		parkFork.parkFork = true;
		var park = Station ("Park Station", trailers);
		park.parkTruck = true;
		Trigger ("ParkingArea", park.transform, "ParkTruck");
		var unload = Forklift (Station ("Unload Station", trailers));
		unload.unLoad = true;
		unload.objectsDropPoints = Obj ("DropPoints", unload.transform).transform;
		for (int i = 0; i < 3; i++)
			Obj ("Drop Point " + i, unload.objectsDropPoints, false);
		unload.objectsDroppedParent = Obj ("Dropped", unload.transform).transform;
		// This order fixes the order of spawnableTruckPoints and must match the letter list noted
		// above Stations.
		var stations = new[] { connect, disconnect, fuel, load, parkFork, park, unload };
		foreach (var station in stations)
			station.particals = particles;
		return Array.ConvertAll (stations, s => s.transform);
	}

	// Child 0 holds the particles; the forklift stations have the forklift's spot at child 1.
	static StationHandeler Station (string name, GameObject[] trailers)
	{
		GameObject station = Prefab (name);
		// Each station is both a prefab and inactive, so an instantiated copy also starts inactive
		// until a script shows it.
		station.SetActive (false);
		var handler = station.AddComponent<StationHandeler> ();
		handler.particalsParent = Obj ("ParticlesParent", station.transform);
		// One slot per trailer, each left null here.
		handler.trailers = new GameObject[trailers.Length];
		return handler;
	}

	static StationHandeler Forklift (StationHandeler station)
	{
		// Added after ParticlesParent, so the forklift spot is child 1, 5 units to the station's
		// side.
		Obj ("ForkliftSpot", station.transform).transform.localPosition = new Vector3 (5, 0, 0);
		GameObject fork = Prefab ("Forklift");
		fork.AddComponent<Rigidbody> ();
		fork.AddComponent<RCC_CarControllerV3> ();
		fork.AddComponent<ForkInputControl> ();
		station.forkLifter = fork;
		station.objectToBeLoaded = Prefab ("Box");
		Obj ("Highlight", station.objectToBeLoaded.transform);
		station.objectToBeLoadedParent = Obj ("Boxes", station.transform).transform;
		station.objectToBeLoadedPositions = Obj ("BoxPoints", station.transform).transform;
		// Three box points at local (i, 0, 3), so Box Point 2 sits at (2, 0, 3) from BoxPoints.
		// The count of three set next matches them.
		for (int i = 0; i < 3; i++)
			Obj ("Box Point " + i, station.objectToBeLoadedPositions).transform.localPosition = new Vector3 (i, 0, 3);
		station.noOfObjectsToBeLoaded = 3;
		station.rccCameraScript = Add<RCC_Camera> ("ForkCamera", station.transform);
		Add<Camera> ("Camera", station.rccCameraScript.transform);
		return station;
	}

	static void BuildGameOver ()
	{
		var over = Add<GameOVer> ("GameOver");
		over.timesUp = Obj ("TimesUp", null, false);
		over.timesUpText = Add<Text> ("Text", over.timesUp.transform);
		over.levelCleared = Obj ("LevelCleared", null, false);
		over.buttonClick = Add<AudioSource> ("ButtonClick");
		over.AllLevelsCleared = Obj ("AllLevelsCleared", null, false);
		over.rateUsScreen = Obj ("RateUs", null, false);
		over.missionScreen = Obj ("MissionSummary", null, false);
		Transform summary = over.missionScreen.transform;
		over.missionColpletion = Add<Text> ("MissionCompletion", summary);
		over.passengerSatisfaction = Add<Text> ("PassengerSatisfaction", summary);
		over.coachBonus = Add<Text> ("CoachBonus", summary);
		over.timeBonus = Add<Text> ("TimeBonus", summary);
		over.total = Add<Text> ("Total", summary);
		over.currentCash = Add<Text> ("CurrentCash");
		over.faces = Obj ("Faces", summary);
		over.screenFade = Add<Image> ("ScreenFade");
		over.loadingScreen = Obj ("LoadingScreen", null, false);
		over.loadingBar = Add<Image> ("LoadingBar", over.loadingScreen.transform);
		over.removeAds = Obj ("RemoveAds");
		// Two objects named RemoveAds exist: one at the root and one inside the mission summary.
		over.removeAdsSummary = Obj ("RemoveAds", summary);
		over.rewardedVideoButton = Obj ("RewardedVideoButton", summary);
		over.reward = Obj ("Reward", null, false);
		Transform panel = Obj ("Panel", over.reward.transform).transform;
		Add<Text> ("Title", panel);
		Add<Text> ("Message", panel);
	}

	static GameObject Obj (string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject (name);
		// Setting parent keeps the world pose and runs Engine.Awaken. SetActive afterwards only
		// acts when active is false, hiding the object and halting its coroutines.
		go.transform.parent = parent;
		go.SetActive (active);
		return go;
	}

	static T Add<T> (string name, Transform parent = null) where T : Component, new() => Obj (name, parent).AddComponent<T> ();

	static Collider Trigger (string name, Transform parent, string tag)
	{
		var trigger = Add<Collider> (name, parent);
		trigger.tag = tag;
		return trigger;
	}

	/// <summary>
	/// The GameObject registers in the scene first and is flagged as an asset right after, so it
	/// and every child count as outside the scene.
	/// </summary>
	static GameObject Prefab (string name) => Engine.Prefab (new GameObject (name));

	static Material Blank (string name) => new Material (Shader.Find ("Standard")) { name = name };

	/// <summary>
	/// Three textures per surface, named with suffixes 1 to 3.
	/// </summary>
	static Texture[] Textures (string name) => new[] { new Texture { name = name + " 1" }, new Texture { name = name + " 2" }, new Texture { name = name + " 3" } };

	// A private field that the Inspector would set.
	static void Set (object target, string field, object value) =>
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (target, value);
}
