/*
 * Runs the intro scene for one second and checks that the movie was played, the main menu opened
 * with MenuSound playing, and an AdsManagerKG exists.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class IntroTests
{
	[Fact]
	public void IntroPlaysTheMovieCreatesTheAdsManagerAndOpensTheMenuWithItsMusicKept ()
	{
		string log = Play.Output (() => {
			Play.Scene<PrivevioGameScript> (Scenes.Intro);
			Engine.Run (1);
		});
		Assert.Contains ("plays the movie koolgames.mp4", log);
		Assert.Equal (Scenes.MainMenu, Play.Active);
		Assert.True (GameObject.Find ("MenuSound").GetComponent<AudioSource> ().isPlaying);
		Assert.NotNull (Object.FindObjectOfType<AdsManagerKG> ());
	}
}
