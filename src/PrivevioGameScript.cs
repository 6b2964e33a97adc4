/*
 * Plays a full-screen intro movie at startup. After 0.3 s it creates the ads manager object, and
 * after another 0.5 s it starts the menu music and loads build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrivevioGameScript : MonoBehaviour
{
    public AudioSource menuSound;
    public GameObject AdsMan;
    // Start is called before the first frame update
    void Start()
    {
        Handheld.PlayFullScreenMovie("koolgames.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        StartCoroutine(waiter(0.3f));
    }

    IEnumerator waiter(float w)
    {
        yield return new WaitForSeconds(w);
        Instantiate(AdsMan);
        yield return new WaitForSeconds(0.5f);
        playMenuSound();
        SceneManager.LoadScene(1);
    }
    void playMenuSound()
    {
        menuSound.Play();
        // Keeps the music playing through the scene load that follows.
        DontDestroyOnLoad(menuSound);
    }
}
