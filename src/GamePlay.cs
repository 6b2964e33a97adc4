/*
 * Runs one level of a truck-driving game. Awake spawns the selected vehicle at the level's start
 * point, frozen in place, and picks a random environment look. Start then places the level's
 * objective vehicles from encoded strings and resets the shared GameConstantLocal flags.
 * Dismissing the mission screen unfreezes the vehicles, clears isEnd and starts a fuel timer,
 * after which FixedUpdate eases the fuel bar and polls checker. Clearing the level, running out of
 * time or running out of fuel ends it through a delay, an optional interstitial ad and a fade to
 * the next build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.Advertisements;

public class GamePlay : MonoBehaviour
{


    public GameObject objectiveStatemenScreen;
    public Text objectiveStatemenText;


    public GameObject wrongSideText;


    public GameObject[] trailers;
    public SkinnedMeshRenderer ropeSkinnedMeshRenderer;
    public GameObject targetObjective;
    /// <summary>
    /// Prefabs picked by the spawn codes in Start: 0 for "C", 1 for "D", 2 for "F", 3 for "L", 4
    /// for "PF", 5 for "PT" and 6 for "U", so at least seven entries are needed.
    /// </summary>
    public Transform[] spawnableTruckPoints;
    /// <summary>
    /// Each child is one spawn site; the number after '#' in a spawn string is a one-based index
    /// into these children, and each site's own children 0 to 3 are the poses the different codes
    /// use.
    /// </summary>
    public Transform levelsPositionsContainer;

    /// <summary>
    /// Indexed by LevelId - 1; each levelsPointsToBeSpawned string has the form "CODE#site", so
    /// "F#3" places prefab 2 at child 0 of the third site.
    /// </summary>
    public LevelsToBeSpawned[] levelsToBeSpawned;



    public RCC_Demo rccDemoScript;

    public RCC_Camera rccCameraScript;
    public ArrowPointer ArrowPointerScript;
    /// <summary>
    /// Mirrors GameConstantLocal.gearDirection as ChangeGear sets it: 0 after it sends ChangingGear
    /// -1, and 1 after it sends 0.
    /// </summary>
    private int gearDirection;
    public RCC_CarControllerV3 carControllers;
    public GameObject gearButton;


    public AudioSource buttonClick, fuelLowSound, gearUpSound, gearDownSound;
    /// <summary>
    /// Child LevelId - 1 supplies the player's start position and rotation, so level 1 uses child
    /// 0.
    /// </summary>
    public Transform positionManager;

   [SerializeField] public GameObject pauseMenu;
     public GameObject missionScreen;
    public Text levelNo;
    public Text levelStatement;
    public RCC_Settings rccSettings;
    public Image mobileTouchSteer;

    public Image mobileTiltSteer;

    public Image mobileSteerWheel;
    
    GameObject menuSound;
    /// <summary>
    /// Target fuel level in the range 0 to 1 that the bar eases toward. It starts at 0.9, drops
    /// 0.01 per FuelDrop tick and is set to 1 by a refill; at 0.05 or below, checker fails the
    /// level.
    /// </summary>
    public float fuelFillAmount;
    public Image fuelBar;
    public Text currentCash;
    public Image engineButtonImage;
    /// <summary>
    /// Index 0 is the stopped look of the engine button and index 1 the running look.
    /// </summary>
    public Sprite[] engineButtonSprits;
    public GameObject engineOnIndicator;
    /// <summary>
    /// Gates fuel use in FuelDrop; only EngineButton sets it true.
    /// </summary>
    bool engineOn;
    public GameObject deductionAnimContainer;
    public GameObject deductionAnimPrefab;
    public GameObject fuelRefilScreen;
    public GameObject lifterThrottle;
    public Text fuelRefilText;
    int envRand;
    [Header("Enviornment")]
    public Material[] skyBoxMaterials;
    /// <summary>
    /// Every material/texture pair under this header is indexed by the same random value from
    /// setTextures, so each texture array needs at least three entries.
    /// </summary>
    public Material clifMaterial; public Texture[] clifTexture;
    public Material groundMaterial; public Texture[] groundTexture;
    public Material roadMaterial; public Texture[] roadTexture;
    public Material blockMaterial; public Texture[] blockTexture;
    public Material tree1Material; public Texture[] tree1Texture;





    [Header("ScreenFade")]
    public Image screenFade;

    [Header("Loading UI")]
    public GameObject loadingScreen;
    public Image loadingBar;

    /// <summary>
    /// Alpha change per second. At 1, the fade-out on entry takes about one second, and
    /// LoadNextScene's doubled speed takes about half a second.
    /// </summary>
    public float fadeSpeed = 1f;
    public bool fadeOnStart = true;
    public bool fadeOnExit = true;
    AsyncOperation async;
    /// <summary>
    /// The spawned player vehicle. Its child 5 is switched on while the engine runs and off when
    /// the engine is stopped or the game is paused.
    /// </summary>
    Transform truck;
    private void Awake()
    {
        // Spawns the vehicle stored under "SelectedVehicle" at the level's start pose. Doing this
        // in Awake makes it exist before Start runs FindObjectsOfType and reads its child 5 and
        // TruckColliderController.
        truck = Instantiate(rccDemoScript.selectableVehicles[PlayerPrefs.GetInt("SelectedVehicle")].transform, positionManager.GetChild(GameConstantLocal.LevelId - 1).transform.position, positionManager.GetChild(GameConstantLocal.LevelId - 1).transform.rotation);
        carControllers = truck.GetComponent<RCC_CarControllerV3>();
        // Kept kinematic so the truck cannot move or fall while the mission screen is up;
        // onClickObjectiveok releases it.
        carControllers.GetComponent<Rigidbody>().isKinematic = true;
        rccCameraScript.playerCar = truck;
        rccCameraScript.enabled = true;

        lifterThrottle.SetActive(false);

        // GameConstantLocal fields are static and keep their values across scene loads, so each
        // level resets them itself.
        GameConstantLocal.pauseFuel = false;
        setTextures();
    }

    void Start()
    {
        engineOn = false;

        if (screenFade)
        {

            StartCoroutine(ScreenFadeOut(fadeSpeed));

        }

        for (int spawnCount = 0; spawnCount < levelsToBeSpawned[GameConstantLocal.LevelId - 1].levelsPointsToBeSpawned.Length; spawnCount++)
        {

            // Part 0 is the code and part 1 the one-based site number; a code that no case matches
            // spawns nothing.
            string[] pointsAndPositionValues = levelsToBeSpawned[GameConstantLocal.LevelId - 1].levelsPointsToBeSpawned[spawnCount].Split('#');

            // checking whst truck need to be spawned
            switch (pointsAndPositionValues[0])
            {
                case "PT":
                    Instantiate(spawnableTruckPoints[5], levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(3).position, levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(3).rotation, targetObjective.transform.GetChild(0).transform);
                    break;
                case "C":
                    Instantiate(spawnableTruckPoints[0], levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(1).position, levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(1).rotation, targetObjective.transform.GetChild(0).transform);
                    break;
                case "D":
                    Instantiate(spawnableTruckPoints[1], levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(1).position, levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(1).rotation, targetObjective.transform.GetChild(0).transform);
                    break;
                case "F":
                    Instantiate(spawnableTruckPoints[2], levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(0).position, levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(0).rotation, targetObjective.transform.GetChild(0).transform);
                    break;
                case "L":
                    Instantiate(spawnableTruckPoints[3], levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(1).position, levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(1).rotation, targetObjective.transform.GetChild(0).transform);
                    break;
                case "U":
                    Instantiate(spawnableTruckPoints[6], levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(1).position, levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(1).rotation, targetObjective.transform.GetChild(0).transform);
                    break;
                case "PF":
                    Instantiate(spawnableTruckPoints[4], levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(2).position, levelsPositionsContainer.GetChild(int.Parse(pointsAndPositionValues[1]) - 1).GetChild(2).rotation, targetObjective.transform.GetChild(0).transform);
                    break;
            }


        }
        ChangeControls();
        // Starting at 1 means the first ChangeGear press takes the branch that sends ChangingGear
        // -1.
        GameConstantLocal.gearDirection = 1;
        if (mobileTouchSteer)
        {
            // Only the image that matches the stored control type is enabled.
            mobileTouchSteer.enabled = PlayerPrefs.GetString("MobileControlType") == "Touch" ? true : false;
        }
        if (mobileTiltSteer)
        {
            mobileTiltSteer.enabled = PlayerPrefs.GetString("MobileControlType") == "Tilt" ? true : false;
        }

        if (mobileTiltSteer)
        {
            mobileSteerWheel.enabled = PlayerPrefs.GetString("MobileControlType") == "SteerWheel" ? true : false;
        }
        // The engine UI starts in the stopped state with child 1 hidden; TurnOnEngine is what
        // shows that child.
        engineButtonImage.sprite = engineButtonSprits[0];
        engineButtonImage.transform.GetChild(0).transform.GetComponent<Text>().text = "Start";
        engineButtonImage.transform.GetChild(1).gameObject.SetActive(false);
        truck.transform.GetChild(5).gameObject.SetActive(false);
        // Found by name and paused for the level; onClickMainMenu resumes it.
        menuSound = GameObject.Find("MenuSound");
        if (menuSound)
        {
            menuSound.GetComponent<AudioSource>().Pause();
        }
        GameConstantLocal.timesup = false;
        GameConstantLocal.gameOver = false;
        GameConstantLocal.LevelCleared = false;
        // isEnd stays true so that FixedUpdate and FuelDrop do nothing until onClickObjectiveok
        // clears it.
        GameConstantLocal.isEnd = true;
        GameConstantLocal.hitsCount = 0;

        // Outside the Windows editor, every car controller in the scene is switched to
        // semi-automatic gears.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            RCC_CarControllerV3[] rccVehicles = FindObjectsOfType<RCC_CarControllerV3>();
            for (int i = 0; i < rccVehicles.Length; i++)
            {
                rccVehicles[i].semiAutomaticGear = true;
            }
        }
        fuelFillAmount = 0.9f;
        // Level 1 shows the truck's trailer and freezes it. The listed odd levels from 5 to 19
        // only set noOfLoadedObjects to 1, and all other levels leave it as it was.
        if (GameConstantLocal.LevelId == 1)
        {
            GameConstantLocal.noOfLoadedObjects = 1;
            carControllers.transform.GetComponent<TruckColliderController>().trailer.SetActive(true);

            carControllers.GetComponent<TruckColliderController>().trailer.GetComponent<Rigidbody>().isKinematic = true;
        }
        else if (GameConstantLocal.LevelId == 5 || GameConstantLocal.LevelId == 7 || GameConstantLocal.LevelId == 9 || GameConstantLocal.LevelId == 11 || GameConstantLocal.LevelId == 13 || GameConstantLocal.LevelId == 15 || GameConstantLocal.LevelId == 17 || GameConstantLocal.LevelId == 19)
        {
            GameConstantLocal.noOfLoadedObjects = 1;
        }

        fuelBar.fillAmount = fuelFillAmount;

        levelNo.text = "Level " + GameConstantLocal.LevelId;
        missionScreen.SetActive(true);
        currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");
        wrongSideText.SetActive(false);

        // An "Ads" value of 0 means ads are enabled; the banner is hidden during play.
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.HideBanner();

        }
    }
    /// <summary>
    /// FixedUpdate stops polling once isEnd is set, so whichever ending checker picks starts its
    /// coroutine only once.
    /// </summary>
    void FixedUpdate()
    {
        if (!GameConstantLocal.isEnd)
        {
            if (fuelBar)
            {
                // The step factor is deltaTime * 0.25. With a 0.02 s step, the bar closes 0.5% of
                // the gap each step, which smooths the 0.01 drops and the jump to 1 on a refill.
                fuelBar.fillAmount = Mathf.Lerp(fuelBar.fillAmount, fuelFillAmount, Time.deltaTime * 0.25f);
            }
            checker();
        }
    }

    /// <summary>
    /// An empty or unknown stored control type leaves rccSettings unchanged.
    /// </summary>
    void ChangeControls()
    {
        // establishing the player preference 
        if (PlayerPrefs.GetString("MobileControlType") == "SteerWheel")
        {
            rccSettings.useAccelerometerForSteering = false;
            rccSettings.useSteeringWheelForSteering = true;
        }
        else if (PlayerPrefs.GetString("MobileControlType") == "Tilt")
        {
            rccSettings.useSteeringWheelForSteering = false;
            rccSettings.useAccelerometerForSteering = true;
        }
        else if (PlayerPrefs.GetString("MobileControlType") == "Touch")
        {
            rccSettings.useAccelerometerForSteering = false;
            rccSettings.useSteeringWheelForSteering = false;
        }
    }
    /// <summary>
    /// Does nothing unless screenFade is assigned, and the failed and successful endings both rely
    /// on it.
    /// </summary>
    public void LoadNextScene()
    {
        if (screenFade)
        {
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2f, true, SceneManager.GetActiveScene().buildIndex + 1));
        }
    }
    public void LoadPreviousScene()
    {
        if (screenFade)
        {
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2f, true, SceneManager.GetActiveScene().buildIndex - 1));
        }
    }
    public void LoadCurrentScene()
    {
        // Reloads without a fade, using the asynchronous loader so loadingBar can show progress.
        StartCoroutine(LoadingScene(SceneManager.GetActiveScene().buildIndex));
    }


    /// <summary>
    /// Called every 6 s by InvokeRepeating from onClickObjectiveok. Starting from 0.9, it takes 85
    /// ticks of engine-on time, about 510 s, to reach the 0.05 failure level.
    /// </summary>
    void FuelDrop()
    {

        if (engineOn && !GameConstantLocal.isEnd && !GameConstantLocal.pauseFuel)
        {

            fuelFillAmount -= 0.01f;
            // The "Start" bool on the bar's parent Animator drives the low-fuel warning. Checking
            // its current value first makes the sound start or stop only when the 0.2 line is
            // crossed.
            if (fuelFillAmount <= 0.2 && !fuelBar.transform.parent.GetComponent<Animator>().GetBool("Start"))
            {
                fuelBar.transform.parent.GetComponent<Animator>().SetBool("Start", true);
                fuelLowSound.Play();
            }
            else if (fuelFillAmount > 0.2 && fuelBar.transform.parent.GetComponent<Animator>().GetBool("Start"))
            {
                fuelBar.transform.parent.GetComponent<Animator>().SetBool("Start", false);
                fuelLowSound.Stop();
            }
        }



    }

    IEnumerator LoadingScene(int scene)
    {
        async = SceneManager.LoadSceneAsync(scene);
        while (!async.isDone)
        {
            if (loadingBar)
            {
                loadingBar.fillAmount = async.progress;
            }
            yield return null;
        }
    }
    public void ActivateRefilFuelScreen()
    {
        // Seven per missing percent, rounded down; for example, at 0.5 fuel the charge is
        // floor(0.5 * 700) = 350.
        int fuelCharges = Mathf.FloorToInt((1 - fuelFillAmount) * 100 * 7);
        fuelRefilText.text = "Fuel Refil Charges " + fuelCharges.ToString();
        fuelRefilScreen.SetActive(true);
    }
    public void OnClickFuelRefilOk()
    {
        buttonClick.Play();
        fuelFillAmount = 1f;
        fuelRefilScreen.SetActive(false);
    }
    /// <summary>
    /// Shows "-deduction" for 2 s, then writes the lower cash to PlayerPrefs. If the scene unloads
    /// during the wait, the coroutine ends with this object and no cash is taken. The popup is only
    /// deactivated, never destroyed.
    /// </summary>
    public IEnumerator DeductionAnim(int deduction)
    {
        GameObject tempObject = Instantiate(deductionAnimPrefab, deductionAnimContainer.transform);
        tempObject.transform.GetChild(0).GetComponent<Text>().text = "-" + deduction.ToString();
        tempObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        tempObject.SetActive(false);
        PlayerPrefs.SetInt("CurrentCash", PlayerPrefs.GetInt("CurrentCash") - deduction);
        currentCash.text="x "+ PlayerPrefs.GetInt("CurrentCash");
    }
    public void EngineButton()
    {
        buttonClick.Play();
        // Starting the engine hides engineOnIndicator and shows the running sprite. Stopping it
        // shows the indicator again, so the indicator is visible while the engine is off.
        if (!engineOn)
        {
            engineButtonImage.sprite = engineButtonSprits[1];
            engineOnIndicator.SetActive(false);
            engineButtonImage.transform.GetChild(0).transform.GetComponent<Text>().text = "Stop";
            engineButtonImage.transform.GetChild(1).gameObject.SetActive(false);
            engineOn = true;
            truck.transform.GetChild(5).gameObject.SetActive(true);
        }

        else
        {
            engineButtonImage.sprite = engineButtonSprits[0];
            engineButtonImage.transform.GetChild(0).transform.GetComponent<Text>().text = "Start";
            engineOnIndicator.SetActive(true);
            engineOn = false;
            truck.transform.GetChild(5).gameObject.SetActive(false);
        }

    }
    public void TurnOnEngine()
    {

        // Child 1 of the engine button is hidden again by EngineButton, Start and
        // onClickObjectiveok.
        engineButtonImage.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Checks run in priority order: cleared, then time up, then empty fuel. Each branch sets isEnd
    /// so FixedUpdate stops calling this. The delays before leaving are 1 s, 2 s and 0 s
    /// respectively.
    /// </summary>
    public void checker()
    {
        if (GameConstantLocal.LevelCleared)
        {
            GameConstantLocal.isEnd = true;
            StartCoroutine(successful(1));
        }
        else
        if (GameConstantLocal.timesup)
        {
            GameConstantLocal.isEnd = true;
            StartCoroutine(failed(2));
        }
        else if (fuelFillAmount <= 0.05f)
        {
            GameConstantLocal.gameOver = true;
            GameConstantLocal.isEnd = true;
            StartCoroutine(failed(0));
        }

    }

    IEnumerator failed(float w)
    {

        // WaitForSeconds uses scaled time, so a pause with timeScale 0 holds the ending here until
        // play resumes.
        yield return new WaitForSeconds(w);
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowVideoInterstitial();

        }
        // Both endings go to the next build index through LoadNextScene.
        LoadNextScene();

    }
    IEnumerator successful(float w)
    {
        yield return new WaitForSeconds(w);
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowVideoInterstitial();

        }
        LoadNextScene();
    }
    public void onClickPause()
    {
        buttonClick.Play();
        truck.transform.GetChild(5).gameObject.SetActive(false);
        // Mutes all audio, and timeScale 0 halts FixedUpdate, the FuelDrop repeats and scaled
        // waits.
        AudioListener.volume = 0;
        pauseMenu.SetActive(true);
        Time.timeScale = 0;
    }
    public void onClickResume()
    {
        buttonClick.Play();
        truck.transform.GetChild(5).gameObject.SetActive(true);
        // Restores the stored master volume; PlayerPrefs returns 0 if "MasterVolume" was never
        // saved.
        AudioListener.volume = PlayerPrefs.GetFloat("MasterVolume");

        Time.timeScale = 1;
        pauseMenu.SetActive(false);
    }
    public void onClickRestart()
    {
        buttonClick.Play();
        // This must come before loading, or the reloaded scene starts paused and muted.
        Time.timeScale = 1;
        AudioListener.volume = PlayerPrefs.GetFloat("MasterVolume");
        loadingScreen.SetActive(true);
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowStaticInterstitial();
            AdsManagerKG.HideBanner();
        }
        // The loading screen shown above stays up while the same build index reloads
        // asynchronously.
        LoadCurrentScene();
    }
    public void onClickMainMenu()
    {
        buttonClick.Play();
        Time.timeScale = 1;
        AudioListener.volume = PlayerPrefs.GetFloat("MasterVolume");
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowVideoInterstitial();

        }
        if (menuSound)
        {
            menuSound.GetComponent<AudioSource>().Play();
        }
        // Loads build index 1 synchronously, after resuming the music paused in Start.
        SceneManager.LoadScene(1);
    }
    public void onClickObjectiveok()
    {
        buttonClick.Play();
        // Unfreezes the truck and its trailer once; on later calls the rigidbodies are already
        // dynamic and are left alone.
        if (carControllers.GetComponent<Rigidbody>().isKinematic)
        {
            carControllers.GetComponent<Rigidbody>().isKinematic = false;
            carControllers.GetComponent<TruckColliderController>().trailer.GetComponent<Rigidbody>().isKinematic = false;
        }
        missionScreen.SetActive(false);
        // Clearing isEnd starts FixedUpdate's fuel easing and checker polling.
        GameConstantLocal.isEnd = false;
        // The first fuel tick comes 6 s after this call, then one every 6 s.
        InvokeRepeating("FuelDrop", 6, 6f);
        engineButtonImage.sprite = engineButtonSprits[0];
        engineButtonImage.transform.GetChild(0).transform.GetComponent<Text>().text = "Start";
        engineButtonImage.transform.GetChild(1).gameObject.SetActive(false);
        truck.transform.GetChild(5).gameObject.SetActive(false);
        targetObjective.SetActive(true);
    }
    /// <summary>
    /// Switches GameConstantLocal.gearDirection between 1 and 0. Each press re-forces
    /// semi-automatic gears and starts each controller's "ChangingGear" coroutine by name: -1 when
    /// switching to 0, and 0 when switching to 1.
    /// </summary>
    public void ChangeGear()
    {
        RCC_CarControllerV3[] rccVehicles = FindObjectsOfType<RCC_CarControllerV3>();
        for (int i = 0; i < rccVehicles.Length; i++)
        {
            rccVehicles[i].semiAutomaticGear = true;
        }

        if (GameConstantLocal.gearDirection == 1)
        {
            GameConstantLocal.gearDirection = 0;
            gearDirection = 0;

            for (int i = 0; i < rccVehicles.Length; i++)
            {
                rccVehicles[i].StartCoroutine("ChangingGear", -1);
            }

            // Gear button child 0 is shown for direction 1 and child 1 for direction 0.
            gearButton.transform.GetChild(0).gameObject.SetActive(false);
            gearButton.transform.GetChild(1).gameObject.SetActive(true);
            gearDownSound.Play();
        }
        else
        {
            GameConstantLocal.gearDirection = 1;

            gearDirection = 1;

            for (int i = 0; i < rccVehicles.Length; i++)
            {
                rccVehicles[i].StartCoroutine("ChangingGear", 0);
            }

            gearButton.transform.GetChild(0).gameObject.SetActive(true);
            gearButton.transform.GetChild(1).gameObject.SetActive(false);

            gearUpSound.Play();
        }


    }
    /// <summary>
    /// Starts transparent and raises alpha by speed * deltaTime each frame; at speed 2 this takes
    /// about half a second. The check after the yield lets the opaque frame draw before the scene
    /// loads, and loadScene false quits the application instead.
    /// </summary>
    public IEnumerator ScreenFadeIn(float speed, bool loadScene, int scene)
    {

        Color col = screenFade.color;
        col.a = 0;
        screenFade.color = col;

        while (col.a < 1)
        {
            col.a += Time.deltaTime * speed;
            screenFade.color = col;
            yield return null;

            if (col.a >= 1)
            {
                if (loadScene)
                {
                    SceneManager.LoadScene(scene);
                }
                else
                {
                    Application.Quit();
                }
            }
        }


    }
    public IEnumerator ScreenFadeOut(float speed)
    {


        Color col = screenFade.color;

        // Skips the fade when the image already has any alpha. Otherwise it starts fully opaque
        // and fades to clear, so the scene appears out of black.
        if (col.a > 0)
        {
            yield break;
        }


        col.a = 1;
        screenFade.color = col;

        while (col.a > 0)
        {
            col.a -= Time.deltaTime * speed;
            screenFade.color = col;
            yield return null;
        }


    }

    /// <summary>
    /// Each toggle updates which control image shows, saves the choice to PlayerPrefs so later
    /// levels start with it, and reapplies it to rccSettings.
    /// </summary>
    public void ToggleTouchControl()
    {
        buttonClick.Play();
        mobileTouchSteer.enabled = true;
        mobileTiltSteer.enabled = false;
        mobileSteerWheel.enabled = false;
        PlayerPrefs.SetString("MobileControlType", "Touch");
        ChangeControls();
    }
    public void ToggleTiltControl()
    {
        buttonClick.Play();
        mobileTouchSteer.enabled = false;
        mobileSteerWheel.enabled = false;
        mobileTiltSteer.enabled = true;
        PlayerPrefs.SetString("MobileControlType", "Tilt");
        ChangeControls();
    }
    public void ToggleSteerControl()
    {
        buttonClick.Play();
        mobileTouchSteer.enabled = false;
        mobileSteerWheel.enabled = true;
        mobileTiltSteer.enabled = false;
        PlayerPrefs.SetString("MobileControlType", "SteerWheel");
        ChangeControls();
    }
    public void setTextures()
    {
        // The integer Range excludes its upper bound, so rand is 0, 1 or 2. The same index is used
        // for the skybox and all five materials so the environment pieces match.
        int rand = UnityEngine.Random.Range(0, 3);
        RenderSettings.skybox = skyBoxMaterials[rand];
        clifMaterial.mainTexture = clifTexture[rand];
        groundMaterial.mainTexture = groundTexture[rand];
        roadMaterial.mainTexture = roadTexture[rand];
        blockMaterial.mainTexture = blockTexture[rand];
        tree1Material.mainTexture = tree1Texture[rand];

    }
}
