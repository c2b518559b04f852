/*
 * Drives the whole game through the same typed commands the console start takes, then checks what
 * the stub engine printed and what PlayerPrefs, scene objects and static fields hold afterwards.
 * Each test begins with Play, which clears the static state an earlier test may have left and
 * loads scene 0 afresh, and Type then runs more commands and returns only the text they added.
 * Waits count in the engine's 1/30 s frames, and every command adds one frame of its own, which
 * the timing tests rely on.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's scene, PlayerPrefs, Console output and the scripts' static fields are all shared,
/// so the assembly attribute above runs the tests one at a time.
/// </summary>
public class GameTests {
	StringWriter output = new StringWriter();

	// Starts the game afresh, as a new run, and types the commands; returns what it printed meanwhile.
	string Play (params string[] commands) {
		// Clears every static value another test can change: stored prefs, the splash flag, the
		// time scale the map zoom sets to 0 and the quit flag ExitYes raises.
		PlayerPrefs.DeleteAll();
		MainMenuScipt.isSplashShown = false;
		Time.timeScale = 1;
		Engine.quit = false;
		// Everything the engine prints goes to Console, so routing it to this writer lets the
		// asserts read it.
		Console.SetOut(output);
		Program.Start();
		// Holds what Program.Start printed as well as the commands' output, so scene 0's own
		// start-up text can be asserted.
		return output + Type(commands);
	}

	// Types the commands; returns what they printed.
	string Type (params string[] commands) {
		// The writer keeps growing through the test, so the length before the commands marks where
		// their text begins.
		var from = output.ToString().Length;
		foreach (var command in commands) Program.Command(command);
		return output.ToString().Substring(from);
	}

	static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	[Fact]
	public void MenuStartWritesDefaultsAndShowsTheSplashOncePerRun () {
		Assert.Contains("splash shown", Play());
		Assert.True(PlayerPrefs.GetInt("traction") == 1 && PlayerPrefs.HasKey("sound") && PlayerPrefs.HasKey("music"));
		Assert.Contains("splash hidden", Type("wait 2.5"));
		// Reloading the menu in the same run must not show the splash again, even after 3 s.
		Assert.DoesNotContain("splash", Type("SceneManager.LoadScene 0", "wait 3"));
	}

	[Fact]
	public void StoredManualTractionShowsTheManualIconAtStart () {
		Play();
		Assert.Contains("TAuto hidden\nTManual shown", Type("PlayerPrefs.SetInt traction 2", "SceneManager.LoadScene 0"));
	}

	[Fact]
	public void MenuPlayClicksPlaysTheOutAnimationThenLoadsModeSelection () {
		Assert.Contains("sound click", Play("MainMenuScipt.PlayClicked Play"));
		Assert.True(Find<MainMenuScipt>().GetComponent<Animator>().GetBool("out"));
		// From the click's own frame, the 12 frames of wait 0.4 plus one make 14 frames, about
		// 0.47 s, short of the 0.5 s out state the scene sets; 0.2 s more reaches 21 frames, 0.7
		// s.
		Assert.DoesNotContain("scene 1", Type("wait 0.4"));
		Assert.Contains("scene 1 loaded", Type("wait 0.2"));
	}

	[Fact]
	public void SettingsDialogClosesAfterItsOwnAnimation () {
		Assert.Contains("SettingDialoge shown", Play("MainMenuScipt.SettingBtn"));
		// The dialog's state length is 0.3 s, and the close command plus 10 frames of waiting pass
		// it.
		Assert.Contains("SettingDialoge hidden", Type("MainMenuScipt.SettingDialogeClose", "wait 0.3"));
	}

	[Fact]
	public void TransmissionTogglesAndIsStored () {
		Assert.Contains("TManual shown", Play("MainMenuScipt.TransmissionNext"));
		Assert.Equal(2, PlayerPrefs.GetInt("traction"));
		Assert.Contains("TAuto shown", Type("MainMenuScipt.TransmissionNext"));
		Assert.Equal(1, PlayerPrefs.GetInt("traction"));
	}

	[Fact]
	public void SoundOffSilencesEveryClickAndOnBringsThemBack () {
		// Each of these buttons would otherwise print a click; after SoundBtn stores 1 for sound,
		// none may.
		Assert.DoesNotContain("sound click", Play("MainMenuScipt.SoundBtn", "MainMenuScipt.TransmissionNext", "MainMenuScipt.ExitNo"));
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Contains("soundOn shown\nsoundOff hidden\nsound click", Type("MainMenuScipt.SoundBtn"));
	}

	[Fact]
	public void MusicOffMutesTheMusicAndOnUnmutesIt () {
		Play("MainMenuScipt.MusicBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.True(Find<SoundManager>().music.mute);
		Type("MainMenuScipt.MusicBtn");
		Assert.False(Find<SoundManager>().music.mute);
	}

	[Fact]
	public void ExitDialogNoClosesYesQuits () {
		Assert.Contains("ExitDialoge shown", Play("MainMenuScipt.ExitBtn"));
		Assert.Contains("ExitDialoge hidden", Type("MainMenuScipt.ExitNo"));
		Assert.Contains("quit", Type("MainMenuScipt.ExitYes"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LinksOpenAndButtonsPressAndLetOut () {
		var printed = Play("MainMenuScipt.ProLink", "MainMenuScipt.OpenOtherLink https://example.org/more", "MainMenuScipt.feedBack Feedback");
		Assert.Contains("open https://store.example/app/pro-version", printed);
		Assert.Contains("open https://example.org/more", printed);
		Assert.Equal(0.8f, GameObject.Find("Feedback").transform.localScale.x);
		Type("MainMenuScipt.buttonUnPress Feedback");
		Assert.Equal(1f, GameObject.Find("Feedback").transform.localScale.x);
	}

	[Fact]
	public void ModeChoiceLightsItsGlowAndFreeSetsLevel31 () {
		Play("SceneManager.LoadScene 1");
		Assert.Contains("careerGlow shown", Type("ModeSelection.Career"));
		Assert.Contains("freeGlow shown\ncareerGlow hidden", Type("ModeSelection.Free"));
		Assert.Equal(31, PlayerPrefs.GetInt("levelno"));
	}

	[Fact]
	public void FreePlayShowsLoadingProgressWhileFreeDriveLoads () {
		Play("SceneManager.LoadScene 1", "ModeSelection.Free");
		Assert.Contains("loading shown", Type("ModeSelection.Play"));
		var progress = Find<ModeSelection>().progressSlider.value;
		// The slider is read after one frame of loading; the engine builds scene 3 on the fourth
		// frame, well inside wait 0.2's 7 frames.
		Assert.InRange(progress, 0.1f, 0.9f);
		Assert.Contains("scene 3 loaded", Type("wait 0.2"));
	}

	[Fact]
	public void CareerPlayWaitsForTheAnimationThenLoadsScene2 () {
		Play("SceneManager.LoadScene 1", "ModeSelection.Career", "ModeSelection.Play");
		// Career, then Play: with the Play command's frame, the 10 frames of wait 0.3 give 11,
		// about 0.37 s, short of the 0.5 s state length; 0.2 s more makes 18, 0.6 s.
		Assert.DoesNotContain("scene 2", Type("wait 0.3"));
		Assert.Contains("scene 2 loaded", Type("wait 0.2"));
	}

	[Fact]
	public void ModeBackReturnsToTheMenu () {
		Assert.Contains("scene 0 loaded", Play("SceneManager.LoadScene 1", "ModeSelection.Back"));
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void MapHidesTheMinimapOnLevel3AndZoomPausesUntilCross () {
		Assert.Contains("minimapCanvas hidden", Play("PlayerPrefs.SetInt levelno 3", "SceneManager.LoadScene 3"));
		Assert.Contains("mapCamera shown", Type("MapController.zoom"));
		Assert.Equal(0, Time.timeScale);
		var prop = Find<RotateBehaviour>().transform;
		var angle = prop.eulerAngles.y;
		Type("wait 1");
		// With timeScale 0 every frame's deltaTime is 0, so the prop must not turn during the
		// second.
		Assert.Equal(angle, prop.eulerAngles.y);
		Assert.Contains("minimapCanvas shown", Type("MapController.Cross"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void FreeDriveVehicleBecomesTheMinimapTargetWithItsMarkerOn () {
		Assert.Contains("marker shown", Play("SceneManager.LoadScene 1", "ModeSelection.Free", "ModeSelection.Play", "wait 1"));
		Assert.Equal("Vehicle", Find<bl_MiniMap>().m_Target.name);
		Type("SceneManager.LoadScene 0");
		// Load sends OnDisable to the map scene's behaviours before clearing them, so this expects
		// the event left with no listener.
		Assert.Null(EventManager.MiniMapTargetEvent);
	}

	[Fact]
	public void PropTurnsByRotationAmountPerSecond () {
		Play("SceneManager.LoadScene 3");
		var prop = Find<RotateBehaviour>().transform;
		var angle = prop.eulerAngles.y;
		Type("wait 1");
		// wait 1 runs 30 frames and the command adds one, 31 frames of 1/30 s; at 90 degrees a
		// second that is 93, compared to one decimal place.
		Assert.Equal(90 + 3, prop.eulerAngles.y - angle, 1);
	}

	[Fact]
	public void ClickMaskLandsOnOpaquePixelsAndPassesTransparentOnes () {
		Play();
		// The button is centred on 200,100 and 200 wide, so 150,100 falls on its opaque left half
		// and 250,100 on its transparent right half; "null" passes no camera.
		Assert.Equal("True\nFalse\n", Type("AlphaButtonClickMask.IsRaycastLocationValid 150,100 null", "AlphaButtonClickMask.IsRaycastLocationValid 250,100 null"));
	}

	[Fact]
	public void ClickMaskReportsAnUnreadableTexture () {
		Play();
		var mask = Find<AlphaButtonClickMask>();
		mask.GetComponent<UnityEngine.UI.Image>().sprite.texture.isReadable = false;
		// Start already ran once in Play, so it is called again by hand to see the unreadable
		// texture.
		mask.Start();
		Assert.Contains("error: This script need an Image with a readbale Texture2D to work.", output.ToString());
	}

	[Fact]
	public void UnpaidPurchaseStoresAndHidesNothing () {
		// IAP.pay is false unless a test sets it, so the purchase reaches onFailure.
		Assert.Contains("Failed to purchase item : remove_ads", Play("PurchaseHandler.Purchase remove_ads"));
		Assert.Equal(0, PlayerPrefs.GetInt("remove_ads"));
		Assert.NotNull(GameObject.Find("RemoveAdsMenu"));
	}

	[Fact]
	public void PaidPurchasesAndRestoresReachTheirHandlers () {
		Play();
		Find<Sdkbox.IAP>().pay = true;
		string bought = null, restored = null;
		PurchaseHandler.ItemPurchasedSuccessFully = (name, id) => bought = id;
		PurchaseHandler.ItemRestoredSuccessFully = (name, id) => restored = id;
		// remove_ads hides both buttons, while coins only reaches the static success handler.
		Assert.Contains("RemoveAdsMenu hidden\nRemoveAdsSettings hidden", Type("PurchaseHandler.Purchase remove_ads", "PurchaseHandler.Purchase coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
		Assert.Equal("coins", bought);
		PlayerPrefs.DeleteAll();
		// Prefs are wiped, so remove_ads can only come back from the restore, which replays the
		// IAP list of kept products, a static list that outlives the scene reload.
		Assert.Contains("RemoveAdsSettings hidden", Type("SceneManager.LoadScene 0", "PurchaseHandler.Restore"));
		Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
		Assert.Equal("coins", restored);
		Assert.Contains("Retore completed", output.ToString());
		// The handlers are static and would outlive this test, so they are cleared.
		PurchaseHandler.ItemPurchasedSuccessFully = PurchaseHandler.ItemRestoredSuccessFully = null;
	}

	[Fact]
	public void StoredRemoveAdsHidesTheButtonsAtStart () {
		Play("PlayerPrefs.SetInt remove_ads 1");
		Assert.Contains("RemoveAdsMenu hidden\nRemoveAdsSettings hidden", Type("SceneManager.LoadScene 0"));
	}
}
