/*
 * Runs the end-of-level screen: on Start it fades the view in, plays the menu music, and picks a
 * panel from static flags in GameConstantLocal for running out of fuel, running out of time or
 * clearing the level. For a cleared level it sets a vehicle multiplier, computes and banks the
 * payout, may unlock the next level and may show a rating prompt. Level progress, cash, chosen
 * bus, ad state and the rating counter live in PlayerPrefs. Buttons play a click, show ads while
 * the "Ads" key is 0, and change scene through a fade or an async load. Update polls the ads
 * manager each frame to pay a rewarded video.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOVer : MonoBehaviour
{
    public GameObject timesUp;
    public Text timesUpText;
    public GameObject levelCleared;
    public AudioSource buttonClick;
    public GameObject AllLevelsCleared;
    public GameObject rateUsScreen;
    public GameObject missionScreen;
    public Text missionColpletion;
    public Text passengerSatisfaction;
    public Text coachBonus;
    public Text timeBonus;
    public Text total;
    public Text currentCash;
    /// <summary>
    /// Payout parts, set only in updateScores.
    /// </summary>
    int missionConpleteInt;
    int coachBonusInt;
    int timeBonusint;
    int passengerSatisfactionInt;
    int totalInt;
    /// <summary>
    /// Per-level multiplier set by CoachBonus; it keeps its previous value (0 by default) for any
    /// bus index other than 1 to 4.
    /// </summary>
    float coachBonusFloat;
    public GameObject faces;

    /// <summary>
    /// Looked up by name in Start and may be null, so every use is guarded.
    /// </summary>
    GameObject menuSound;

    [Header("ScreenFade")]
    public Image screenFade;
    public float fadeSpeed = 1;
    public bool fadeOnStart = true;
    public bool fadeOnExit = true;

    [Header("Loading UI")]
    public GameObject loadingScreen;
    public Image loadingBar;
    private AsyncOperation async;

    /// <summary>
    /// Filled in updateScores so that a finished rewarded video pays the same payout a second time.
    /// </summary>
    string rewardedText;
    int rewardedCash;

    public GameObject removeAds;
    public GameObject removeAdsSummary;

    public GameObject rewardedVideoButton;
    public GameObject reward;

    // Use this for initialization

    void Start()
    {
        if (screenFade)
        {
            StartCoroutine(ScreenFadeOut(fadeSpeed));
        }

        menuSound = GameObject.Find("MenuSound");

        if (menuSound)
        {
            menuSound.GetComponent<AudioSource>().Play();
        }

        // The else-if order sets priority: fuel over time over level cleared. If no flag is set,
        // no result panel is shown.
        if (GameConstantLocal.gameOver == true)
        {
            timesUp.SetActive(true);
            timesUpText.text = "Out Of Fuel";
        }
        else if (GameConstantLocal.timesup == true)
        {
            timesUp.SetActive(true);
            timesUpText.text = "Times Up";
        }
        else if (GameConstantLocal.LevelCleared == true)
        {
            // Level 15 shows the final panel instead of the normal cleared panel.
            if (GameConstantLocal.LevelId == 15)
            {
                AllLevelsCleared.SetActive(true);
            }
            else
            {
                levelCleared.SetActive(true);
            }
            // CoachBonus must run first because updateScores reads coachBonusFloat.
            CoachBonus();
            updateScores();
            rateUsPopUp();
        }
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowBanner();
        }
    }
    void Update()
    {
        // Once the key reads 1, both remove-ads buttons are hidden; the activeSelf check keeps
        // this to a single hide.
        if (PlayerPrefs.GetInt("Ads") == 1)
        {
            if (removeAds.activeSelf)
            {
                removeAds.SetActive(false);
                removeAdsSummary.SetActive(false);
            }
        }

        // Clears the completion flag after passing it on, so later frames pass false and credit
        // nothing more for the same video.
        if (AdsManagerKG.rewardedVideoCallBackReturned)
        {
            RewardedVideoStatus(AdsManagerKG.rewardedVideoCompleted);
            AdsManagerKG.rewardedVideoCompleted = false;
        }

    }
    public void updateScores()
    {
        // Unlocks only when the stored count is exactly one below this level, for example Levels 4
        // and LevelId 5 gives 5. Replaying an earlier level leaves it unchanged.
        if (PlayerPrefs.GetInt("Levels") == (GameConstantLocal.LevelId - 1))
        {
            PlayerPrefs.SetInt("Levels", PlayerPrefs.GetInt("Levels") + 1);
        }

        // For example, level 3 gives 2000 + 3 × 3500 = 12500.
        missionConpleteInt = Mathf.FloorToInt(2000 + (GameConstantLocal.LevelId * 3500));
        missionColpletion.text = missionConpleteInt.ToString();
        // Level times multiplier, floored: level 10 with 0.15 gives 1.5, shown as 1.
        coachBonusInt = Mathf.FloorToInt(GameConstantLocal.LevelId * coachBonusFloat);
        coachBonus.text = coachBonusInt.ToString();

        // The remaining timer is floored, then doubled: 37.8 becomes 37, then 74.
        timeBonusint = Mathf.FloorToInt(GameConstantLocal.timer) * 2;
        timeBonus.text = timeBonusint.ToString();
        totalInt = missionConpleteInt + coachBonusInt + timeBonusint;
        total.text = totalInt.ToString();
        // The payout is added to the stored cash before the label reads it back.
        PlayerPrefs.SetInt("CurrentCash", PlayerPrefs.GetInt("CurrentCash") + totalInt);
        currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");

        // The doubling reward equals this payout.
        rewardedCash = totalInt;
        rewardedText = "You have successfully Doubled your Coins.";
        

        missionScreen.SetActive(true);
    }
    public void CoachBonus()
    {
        if (PlayerPrefs.GetInt("BusSelected") == 0)
        {
            coachBonusFloat = 0;
        }
        if (PlayerPrefs.GetInt("BusSelected") == 1)
        {
            coachBonusFloat = 0.05f;
        }
        else if (PlayerPrefs.GetInt("BusSelected") == 2)
        {
            coachBonusFloat = 0.07f;
        }
        else if (PlayerPrefs.GetInt("BusSelected") == 3)
        {
            coachBonusFloat = 0.1f;
        }
        else if (PlayerPrefs.GetInt("BusSelected") == 4)
        {
            coachBonusFloat = 0.15f;
        }
    }
    public void rateUsPopUp()
    {
        // The stored counter drives the prompt. 0 moves to 1 with no prompt. 1 shows the prompt. 2
        // or 3 step down by one. 4 or more never prompt again.
        if (PlayerPrefs.GetInt("RateUs") < 4)
        {
            if (PlayerPrefs.GetInt("RateUs") == 0)
            {
                PlayerPrefs.SetInt("RateUs", PlayerPrefs.GetInt("RateUs") + 1);
            }
            else if (PlayerPrefs.GetInt("RateUs") == 1)
            {
                rateUsScreen.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetInt("RateUs", PlayerPrefs.GetInt("RateUs") - 1);
            }
        }

    }
    public void LoadNextScene()
    {
        if (screenFade)
        {
            // Fades, then loads the next build index; nothing happens without a fade image.
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2, true, SceneManager.GetActiveScene().buildIndex + 1));
        }
    }

    public void LoadPreviousScene()
    {
        // Async load of the build index one below the current one, with progress shown on the
        // loading bar.
        StartCoroutine(LoadingScene(SceneManager.GetActiveScene().buildIndex - 1));
    }
    public void OnClickNext()
    {
        buttonClick.Play();
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowStaticInterstitial();
            AdsManagerKG.HideBanner();
        }
        // LevelId is raised before the scene at the previous build index is loaded.
        GameConstantLocal.LevelId++;
        loadingScreen.SetActive(true);
        LoadPreviousScene();
    }
    public void OnClickRestart()
    {
        buttonClick.Play();
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowStaticInterstitial();
            AdsManagerKG.HideBanner();
        }
        loadingScreen.SetActive(true);
        LoadPreviousScene();
    }
    public void onClickRateUsYes()
    {
        buttonClick.Play();
        rateUsScreen.SetActive(false);
        // 4 is past the prompt range, so the popup never appears again.
        PlayerPrefs.SetInt("RateUs", 4);
        Application.OpenURL("market://details?id=com.examplestudio.offroad.truck.cargo.two.android");

    }
    public void onClickRateUsLater()
    {
        buttonClick.Play();
        // From 3 the counter steps to 2, then 1, so the prompt returns on the third level cleared
        // after this.
        PlayerPrefs.SetInt("RateUs", 3);
        rateUsScreen.SetActive(false);
    }
    public void onClickMissionCross()
    {
        buttonClick.Play();
        missionScreen.SetActive(false);
    }
    public void OnClickMoreGames()
    {
        buttonClick.Play();
        Application.OpenURL("market://search?q=pub:Example+Studio");
    }
    public void OnClickSelectBus()
    {
        buttonClick.Play();
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowVideoInterstitial();
            AdsManagerKG.ShowBanner();
        }
        if (screenFade)
        {
            // Build index 3; the other menu buttons use 2 and 1.
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2, true, 3));
        }
    }
    public void OnClickSelectLevel()
    {
        buttonClick.Play();
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowVideoInterstitial();
            AdsManagerKG.ShowBanner();
        }
        if (screenFade)
        {
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2, true, 2));
        }
    }
    public void OnClickMainMenu()
    {
        buttonClick.Play();
        if (PlayerPrefs.GetInt("Ads") == 0)
        {
            AdsManagerKG.ShowVideoInterstitial();
            AdsManagerKG.ShowBanner();
        }
        if (screenFade)
        {
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2, true, 1));
        }
    }
    public void OnFaceBook()
    {
        buttonClick.Play();
        Application.OpenURL("https://www.facebook.com/ExampleStudio/");
    }
    public void OnTweeter()
    {
        buttonClick.Play();
        Application.OpenURL("https://twitter.com/ExampleStudio");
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
    /// <summary>
    /// Raises alpha from 0 by speed per second (speed 2 takes about half a second). The check comes
    /// after the yield, so the opaque frame is drawn before the scene loads or the app quits.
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
        // Fades only when the image starts fully transparent; it then jumps to opaque and clears
        // toward 0.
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

    public void onClickRewardedVideo()
    {
        AdsManagerKG.CheckRewardedVideoInterstitialAvailablity();
        // Resets time scale to normal before the video is requested.
        Time.timeScale = 1;
        if (AdsManagerKG.rewardedVideoAvailability)
        {
            AdsManagerKG.ShowRewardedVideoInterstitial();
        }
        else
        {
            // The popup expects a title Text at child path 0/0 and a message Text at 0/1.
            reward.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Oopsss!";
            reward.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "No Offers Currently Available";
            reward.SetActive(true);
        }
    }

    public void CloseReward()
    {
        reward.SetActive(false);
        // Hiding the button means the reward can be offered once per screen.
        rewardedVideoButton.SetActive(false);
    }

    private void RewardedVideoStatus(bool completed)
    {
        if (completed)
        {
            // Adds the payout a second time, which doubles the level's earnings.
            PlayerPrefs.SetInt("CurrentCash", PlayerPrefs.GetInt("CurrentCash") + rewardedCash);
           
            reward.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Congrats!";
            reward.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = rewardedText;
            
            reward.SetActive(true);
        }
    }
}
