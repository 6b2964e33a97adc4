/*
 * Drives the store screen: it fades in from black, shows the cash saved in PlayerPrefs, announces
 * purchases and returns to GameConstantLocal.storeScene. Update compares the saved cash with the
 * cached playerCash to detect a purchase. The back button either loads scene 3 asynchronously
 * behind a loading bar or fades to black before loading another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Store : MonoBehaviour {

	public AudioSource buttonClick;
	public Text currentCash;
	public GameObject PurchasedScreen;
	private int playerCash;

	[Header("ScreenFade")]
	public Image screenFade;
	public float 		fadeSpeed 	= 1.0f; 
	public bool 	fadeOnStart 	= true;
	public bool 	fadeOnExit 	= true;

	[Header("Loading UI")]
	public GameObject loadingScreen;
	public Image loadingBar;
	private AsyncOperation async;

	// Use this for initialization
	void Start () {
		if (screenFade) {
			StartCoroutine (ScreenFadeOut (fadeSpeed));
		}
		playerCash = PlayerPrefs.GetInt ("CurrentCash");
		Time.timeScale=1;
	}
	void Update()
	{
		currentCash.text = "x "+PlayerPrefs.GetInt("CurrentCash");

		// Only increases count as a purchase: with 100 cached and 600 saved it reports a pack of
		// 500 coins, then the cache moves to 600.
		if (PlayerPrefs.GetInt ("CurrentCash") > playerCash) {
			PurchasedScreen.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = "PACK OF " + (PlayerPrefs.GetInt ("CurrentCash") - playerCash) + " COINS PURCHASED SUCESSFULLY.";
			playerCash = PlayerPrefs.GetInt ("CurrentCash");
			PurchasedScreen.SetActive (true);
		}
	}

	//OK button only applicable in PurchasedScreen
	public void onClickOk()
	{
		buttonClick.Play ();
		PurchasedScreen.SetActive (false);
	}

	// BackButton to back on the mainmenu scene.
	public void onClickBack()
	{
		buttonClick.Play ();

		// store scene number 3 is used to load an other scene 
		if (GameConstantLocal.storeScene == 3) {
			loadingScreen.SetActive (true);
			StartCoroutine (LoadingScene (GameConstantLocal.storeScene));
		} else  if (screenFade) {
			StartCoroutine (ScreenFadeIn (fadeSpeed * 2, true, GameConstantLocal.storeScene));
		}
	}

	// Loading fuction
	IEnumerator LoadingScene(int scene)
	{
		async = SceneManager.LoadSceneAsync (scene);
		while (!async.isDone) {
			if (loadingBar) {
				loadingBar.fillAmount = async.progress;
			}
			yield return null;
		}
	}

	// used to FadeIn the image 
	public IEnumerator ScreenFadeIn (float speed,bool loadScene, int scene)
	{
		Color col = screenFade.color;
		col.a = 0;
		screenFade.color = col;
		// Alpha climbs by speed per second; from onClickBack speed is fadeSpeed*2, so at 1.0 the
		// fade lasts about half a second before the scene loads, or the app quits when loadScene
		// is false.
		while (col.a < 1.0f) {
			col.a += Time.deltaTime * speed;
			screenFade.color = col;
			yield return null;
			if (col.a >= 1.0f) {
				if (loadScene) {
					SceneManager.LoadScene (scene);
				} else {
					Application.Quit ();
				}
			}
		}
	}

	// used to FadeOut the image
	public IEnumerator ScreenFadeOut(float speed)
	{
		Color col = screenFade.color;

		// Skips the fade unless the image starts fully transparent, then snaps it to opaque and
		// clears it gradually.
		if (col.a > 0) {
			yield break;
		}
		col.a = 1;
		screenFade.color = col;
		while (col.a > 0.0f) {
			col.a -= Time.deltaTime * speed;
			screenFade.color = col;
			yield return null;
		}
	}
}
