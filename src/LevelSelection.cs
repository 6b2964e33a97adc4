/*
 * Drives the level-select screen. Start opens on the level after the last stored "Levels" value,
 * shows that level's panel and sets the label and arrow buttons. Next and previous hide the
 * current panel, step LevelId and show the new one. Select loads the following build index
 * asynchronously behind a loading screen, while back fades to the previous index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
    public AudioSource buttonClick;
    public GameObject levels;
    public GameObject nextButton;
    public GameObject prevButton;
    public Text levelNo;
    [Header("ScreenFade")]
    public Image screenFade;
    [Header("Loading UI")]
    public GameObject loadingScreen;

    public float fadeSpeed = 1f;
    public bool fadeOnStart = true;
    public bool fadeOnExit = true;
    AsyncOperation async;
    // Start is called before the first frame update
    void Start()
    {
        if (screenFade)
        {

            StartCoroutine(ScreenFadeOut(fadeSpeed));

        }
        // With "Levels" stored as 3, the screen opens on level 4. Panels are the children of
        // levels, indexed by LevelId - 1.
        GameConstantLocal.LevelId = PlayerPrefs.GetInt("Levels") + 1;

        levels.transform.GetChild(GameConstantLocal.LevelId - 1).gameObject.SetActive(true);
        NextPreviousActivation();
        SetLevelText();

        // An "Ads" value of 0 means ads are enabled, so the banner shows here.
        if(PlayerPrefs.GetInt("Ads")==0)
        {
    AdsManagerKG.ShowBanner();
}
                    }

    public void onClickLocked()
    {
        buttonClick.Play();
    }
    public void onClickLevel(int i)
    {
        buttonClick.Play();
        // Sets the chosen level without loading; a separate select or next press does the loading.
        GameConstantLocal.LevelId = i;
    }
    public void onClickNext()
    {
        buttonClick.Play();


        LoadNextScene();
    }
    public void OnClickBack()
    {
        buttonClick.Play();
        LoadPreviousScene();
    }
    public void LoadNextScene()
    {
        loadingScreen.SetActive(true);
        StartCoroutine(LoadingScene(SceneManager.GetActiveScene().buildIndex + 1));
    }
    public void LoadPreviousScene()
    {
        if (screenFade)
        {
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2f, true, SceneManager.GetActiveScene().buildIndex - 1));
        }
    }

    IEnumerator LoadingScene(int scene)
    {
        // No progress bar here; loadingScreen stays up until the new scene replaces it.
        async = SceneManager.LoadSceneAsync(scene);
        while (!async.isDone)
        {
            yield return null;
        }
    }
    /// <summary>
    /// Same fade as in GamePlay: transparent to opaque at speed per second, then a load, or a quit
    /// when loadScene is false.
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
    /// <summary>
    /// Fades from black only when the image starts fully transparent.
    /// </summary>
    public IEnumerator ScreenFadeOut(float speed)
    {


        Color col = screenFade.color;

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
    //*************** Next Prev Functions ****************/
    public void OnClickNext()
    {
        buttonClick.Play();
        levels.transform.GetChild(GameConstantLocal.LevelId - 1).gameObject.SetActive(false);
        GameConstantLocal.LevelId++;
        levels.transform.GetChild(GameConstantLocal.LevelId - 1).gameObject.SetActive(true);
        // NextPreviousActivation only ever hides arrows, so each step re-shows the arrow pointing
        // back the way it came.
        prevButton.SetActive(true);

        SetLevelText();
        NextPreviousActivation();
    }
    public void OnClickPrevious()
    {
        buttonClick.Play();
        levels.transform.GetChild(GameConstantLocal.LevelId - 1).gameObject.SetActive(false);
        GameConstantLocal.LevelId--;
        levels.transform.GetChild(GameConstantLocal.LevelId - 1).gameObject.SetActive(true);
        nextButton.SetActive(true);
        SetLevelText();
        NextPreviousActivation();
    }
    public void OnClickSelect()
    {
        buttonClick.Play();


        LoadNextScene();
    }
    public void NextPreviousActivation()
    {
        if (GameConstantLocal.LevelId <= 1)
        {
            prevButton.SetActive(false);
        }
        // Next hides at the highest unlocked level or at level 19, whichever comes first; with
        // "Levels" at 18, both limits are 19.
        if (GameConstantLocal.LevelId == (PlayerPrefs.GetInt("Levels") + 1) || GameConstantLocal.LevelId ==19)
        {
            nextButton.SetActive(false);
        }

    }

    void SetLevelText()
    {
        levelNo.text = "Level # " + GameConstantLocal.LevelId;
    }
}
