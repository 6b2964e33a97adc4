/*
 * Tests the level selection, game over and store screens and the follow camera. Each screen is
 * opened through Play.Scene with its preferences and GameConstantLocal values set in the setup,
 * then driven by its click handlers, with Engine.Run advancing time for delayed loads and values
 * the screens poll. Ad and device behaviour is checked from captured console text: lines tagged
 * [ads] or saying that a page opens.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ScreenTests
{
	static LevelSelection Selection (int levels, int ads = 0) => Play.Scene<LevelSelection> (Scenes.LevelSelect, () => {
		PlayerPrefs.SetInt ("Levels", levels);
		PlayerPrefs.SetInt ("Ads", ads);
	});

	static GameOVer Over (Action before) => Play.Scene<GameOVer> (Scenes.GameOver, before);

	static GameOVer Cleared (int level) => Over (() => {
		GameConstantLocal.LevelCleared = true;
		GameConstantLocal.LevelId = level;
	});

	[Fact]
	public void LevelSelectionOpensAtTheHighestUnlockedLevel ()
	{
		// Levels 3 opens at LevelId 4, with the panel at child 3 and "Level # 4"; only previous is
		// offered, and with Ads at 0 a banner is shown.
		string log = Play.Output (() => Selection (3));
		LevelSelection selection = Object.FindObjectOfType<LevelSelection> ();
		Assert.Equal (4, GameConstantLocal.LevelId);
		Assert.True (selection.levels.transform.GetChild (3).gameObject.activeSelf);
		Assert.Equal ("Level # 4", selection.levelNo.text);
		Assert.True (selection.prevButton.activeSelf && !selection.nextButton.activeSelf);
		Assert.Contains ("shows the banner", log);
		// Levels 0 opens at level 1, which has no previous button; Ads 1 removes every [ads] line.
		Assert.False (Selection (0).prevButton.activeSelf);
		Assert.DoesNotContain ("[ads]", Play.Output (() => Selection (19, 1)));
		selection = Object.FindObjectOfType<LevelSelection> ();
		selection.OnClickPrevious ();
		Assert.False (selection.nextButton.activeSelf);
	}

	[Fact]
	public void PagingMovesPanelsButtonsAndText ()
	{
		LevelSelection selection = Selection (5);
		// From level 6 (Levels 5), previous shows panel 4 and enables next; next returns to 6 and
		// hides itself again.
		selection.OnClickPrevious ();
		Assert.Equal (5, GameConstantLocal.LevelId);
		Assert.True (selection.levels.transform.GetChild (4).gameObject.activeSelf && !selection.levels.transform.GetChild (5).gameObject.activeSelf);
		Assert.True (selection.nextButton.activeSelf);
		Assert.Equal ("Level # 5", selection.levelNo.text);
		selection.OnClickNext ();
		Assert.Equal (6, GameConstantLocal.LevelId);
		Assert.False (selection.nextButton.activeSelf);
		Assert.Equal ("Level # 6", selection.levelNo.text);
	}

	[Fact]
	public void ChoosingALevelPlaysItAndBackFadesToTheMenu ()
	{
		LevelSelection selection = Selection (2);
		selection.onClickLocked ();
		Assert.True (selection.buttonClick.isPlaying);
		// onClickLevel(2) picks level 2, and OnClickSelect loads gameplay with that level 0.04 s
		// later.
		selection.onClickLevel (2);
		Assert.True (selection.levels.transform.GetChild (2).gameObject.activeSelf);
		selection.OnClickSelect ();
		Assert.True (selection.loadingScreen.activeSelf);
		Engine.Run (0.04f);
		Assert.Equal (Scenes.Gameplay, Play.Active);
		Assert.Equal ("Level 2", Object.FindObjectOfType<GamePlay> ().levelNo.text);
		selection = Selection (0);
		// The lower-case onClickNext, unlike the paging OnClickNext, starts the game.
		selection.onClickNext ();
		Engine.Run (0.04f);
		Assert.Equal (Scenes.Gameplay, Play.Active);
		// Back fades before loading: after 0.3 s the selection scene is still active, and the menu
		// is up by 0.6 s.
		Selection (5).OnClickBack ();
		Engine.Run (0.3f);
		Assert.Equal (Scenes.LevelSelect, Play.Active);
		Engine.Run (0.3f);
		Assert.Equal (Scenes.MainMenu, Play.Active);
	}

	[Fact]
	public void GameOverShowsOnePanelInPriorityOrder ()
	{
		// With every outcome flag set, the out-of-fuel panel wins, and times-up beats a cleared
		// level; clearing level 15 shows the all-levels panel instead of the normal one.
		GameOVer over = Over (() => GameConstantLocal.gameOver = GameConstantLocal.timesup = GameConstantLocal.LevelCleared = true);
		Assert.Equal ("Out Of Fuel", over.timesUpText.text);
		Assert.False (over.levelCleared.activeSelf || over.missionScreen.activeSelf);
		over = Over (() => GameConstantLocal.timesup = GameConstantLocal.LevelCleared = true);
		Assert.Equal ("Times Up", over.timesUpText.text);
		over = Cleared (15);
		Assert.True (over.AllLevelsCleared.activeSelf && !over.levelCleared.activeSelf && !over.timesUp.activeSelf);
	}

	[Fact]
	public void ClearedLevelScoresAddToCashAndUnlockOnlyTheNextLevel ()
	{
		GameOVer over = Over (() => {
			GameConstantLocal.LevelCleared = true;
			GameConstantLocal.LevelId = 10;
			GameConstantLocal.timer = 45.7f;
			PlayerPrefs.SetInt ("BusSelected", 4);
			PlayerPrefs.SetInt ("CurrentCash", 100);
			PlayerPrefs.SetInt ("Levels", 9);
		});
		Assert.True (over.levelCleared.activeSelf && over.missionScreen.activeSelf);
		// The parts sum as 37000 + 1 + 90 = 37091, and the cash line adds the 100 already held:
		// 37191.
		Assert.Equal (new[] { "37000", "1", "90", "37091", "x 37191" }, new[] { over.missionColpletion.text, over.coachBonus.text, over.timeBonus.text, over.total.text, over.currentCash.text });
		// Clearing level 10 with Levels 9 raises it to 10; clearing level 3 leaves it at 9.
		Assert.Equal (10, PlayerPrefs.GetInt ("Levels"));
		Over (() => {
			GameConstantLocal.LevelCleared = true;
			GameConstantLocal.LevelId = 3;
			PlayerPrefs.SetInt ("Levels", 9);
		});
		Assert.Equal (9, PlayerPrefs.GetInt ("Levels"));
	}

	[Fact]
	public void RateUsPromptCyclesAndStoresTheAnswer ()
	{
		GameOVer over = Cleared (2);
		// Opening a cleared screen stores RateUs 1 without the prompt; yes stores 4 and opens the
		// store page, after which the prompt leaves 4, while later followed by the prompt gives 2.
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUs"));
		Assert.False (over.rateUsScreen.activeSelf);
		over.rateUsPopUp ();
		Assert.True (over.rateUsScreen.activeSelf);
		string log = Play.Output (over.onClickRateUsYes);
		Assert.True (PlayerPrefs.GetInt ("RateUs") == 4 && !over.rateUsScreen.activeSelf);
		Assert.Contains ("opens market://details?id=", log);
		over.rateUsPopUp ();
		Assert.Equal (4, PlayerPrefs.GetInt ("RateUs"));
		over.onClickRateUsLater ();
		over.rateUsPopUp ();
		Assert.Equal (2, PlayerPrefs.GetInt ("RateUs"));
	}

	[Fact]
	public void GameOverNavigationAndItsAds ()
	{
		GameOVer over = Cleared (1);
		string log = Play.Output (over.OnClickNext);
		// Next raises LevelId to 2 and shows the loading screen and an interstitial; restart
		// reloads the same level.
		Assert.True (GameConstantLocal.LevelId == 2 && over.loadingScreen.activeSelf);
		Assert.Contains ("shows a static interstitial", log);
		Engine.Run (0.04f);
		Assert.Equal ("Level 2", Object.FindObjectOfType<GamePlay> ().levelNo.text);
		Cleared (1).OnClickRestart ();
		Engine.Run (0.04f);
		Assert.Equal ("Level 1", Object.FindObjectOfType<GamePlay> ().levelNo.text);
		// Each pair names a handler, called by reflection, and the build index it must reach
		// within 0.6 s; with Ads 1 none writes an ad line.
		foreach (var (click, scene) in new (string, int)[] { ("OnClickSelectBus", 3), ("OnClickSelectLevel", 2), ("OnClickMainMenu", 1) }) {
			over = Cleared (2);
			PlayerPrefs.SetInt ("Ads", 1);
			log = Play.Output (() => {
				typeof(GameOVer).GetMethod (click).Invoke (over, null);
				Engine.Run (0.6f);
			});
			Assert.Equal (scene, Play.Active);
			Assert.DoesNotContain ("[ads]", log);
		}
	}

	[Fact]
	public void RewardedVideoDoublesTheCoinsOnceWhenWatched ()
	{
		GameOVer over = Cleared (1);
		over.onClickRewardedVideo ();
		// No rewarded video is available after the reset, so the panel shows the no-offer message.
		Assert.Equal ("No Offers Currently Available", over.reward.transform.GetChild (0).GetChild (1).GetComponent<UnityEngine.UI.Text> ().text);
		Assert.Equal ("Oopsss!", over.reward.transform.GetChild (0).GetChild (0).GetComponent<UnityEngine.UI.Text> ().text);
		over.CloseReward ();
		Assert.False (over.reward.activeSelf || over.rewardedVideoButton.activeSelf);
		// Raising both callback flags and running 0.1 s credits the reward: 11000 is twice the
		// 5500 that clearing level 1 added to the purse the reset emptied.
		AdsManagerKG.rewardedVideoCallBackReturned = AdsManagerKG.rewardedVideoCompleted = true;
		Engine.Run (0.1f);
		Assert.Equal (11000, PlayerPrefs.GetInt ("CurrentCash"));
		Assert.Equal ("Congrats!", over.reward.transform.GetChild (0).GetChild (0).GetComponent<UnityEngine.UI.Text> ().text);
		Assert.Equal ("You have successfully Doubled your Coins.", over.reward.transform.GetChild (0).GetChild (1).GetComponent<UnityEngine.UI.Text> ().text);
	}

	[Fact]
	public void RemovedAdsHideTheirButtonsAndLinksOpenTheirPages ()
	{
		GameOVer over = Cleared (1);
		PlayerPrefs.SetInt ("Ads", 1);
		// Ads set after the screen opened still hides the remove-ads items a frame later, so the
		// screen reads it while running.
		Engine.Run (0.04f);
		Assert.False (over.removeAds.activeSelf || over.removeAdsSummary.activeSelf);
		string log = Play.Output (() => {
			over.OnClickMoreGames ();
			over.OnFaceBook ();
			over.OnTweeter ();
		});
		Assert.Contains ("opens market://search?q=pub:", log);
		Assert.Contains ("opens https://www.facebook.com/", log);
		Assert.Contains ("opens https://twitter.com/", log);
		over.onClickMissionCross ();
		Assert.False (over.missionScreen.activeSelf);
	}

	[Fact]
	public void StoreReportsAPurchaseOnceAndGoesBack ()
	{
		Store store = Play.Scene<Store> (Scenes.Store, () => {
			PlayerPrefs.SetInt ("CurrentCash", 150);
			GameConstantLocal.storeScene = 1;
		});
		// Cash rising from 150 to 650 while the store is open is reported as a 500-coin purchase;
		// OK closes the report.
		Assert.Equal ("x 150", store.currentCash.text);
		PlayerPrefs.SetInt ("CurrentCash", 650);
		Engine.Run (0.04f);
		Assert.True (store.PurchasedScreen.activeSelf);
		Assert.Equal ("PACK OF 500 COINS PURCHASED SUCESSFULLY.", store.PurchasedScreen.GetComponentInChildren<UnityEngine.UI.Text> ().text);
		store.onClickOk ();
		Engine.Run (0.04f);
		Assert.False (store.PurchasedScreen.activeSelf);
		// With storeScene 1, back reaches the main menu after a fade of 0.3 to 0.6 s; storeScene 3
		// returns to gameplay through the loading screen.
		store.onClickBack ();
		Engine.Run (0.3f);
		Assert.Equal (Scenes.Store, Play.Active);
		Engine.Run (0.3f);
		Assert.Equal (Scenes.MainMenu, Play.Active);
		store = Play.Scene<Store> (Scenes.Store, () => {
			GameConstantLocal.storeScene = 3;
			GameConstantLocal.LevelId = 1;
		});
		store.onClickBack ();
		Assert.True (store.loadingScreen.activeSelf);
		Engine.Run (0.04f);
		Assert.Equal (Scenes.Gameplay, Play.Active);
	}

	[Fact]
	public void FollowCameraSettlesBehindItsTargetLookingAtIt ()
	{
		Play.Level (1);
		var camera = Object.FindObjectOfType<SmoothCameraAdvanced> ();
		// The followed transform sits in a private field, read and later cleared by reflection.
		FieldInfo target = typeof(SmoothCameraAdvanced).GetField ("target", BindingFlags.Instance | BindingFlags.NonPublic);
		var followed = (Transform)target.GetValue (camera);
		// Turned 90 degrees about y the target faces +x, so 10 behind and 5 above is target +
		// (-10, 5, 0), and looking from there to it runs along (10, -5, 0), the direction (2, -1,
		// 0).
		followed.rotation = Quaternion.Euler (0, 90, 0);
		Engine.Run (6);
		Play.Same (followed.position + new Vector3 (-10, 5, 0), camera.transform.position);
		Play.Same (new Vector3 (2, -1, 0).normalized, camera.transform.rotation * Vector3.forward);
		// With the target cleared the camera stays where it settled, (-10, 5, 0), as the target
		// sat at the origin, though the old target moves.
		target.SetValue (camera, null);
		followed.position = new Vector3 (50, 0, 0);
		Engine.Run (1);
		Play.Same (new Vector3 (-10, 5, 0), camera.transform.position);
	}
}
