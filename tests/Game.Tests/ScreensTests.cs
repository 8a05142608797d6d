/*
 * Covers the screens and effects around play: pause, mute, persistence across loads, score
 * formulas, click-to-continue screens, the endless button, title effects and endless mode. Most
 * tests add single components with Level.Add and drive them with Run and Host.Click. They read the
 * outcome from Application.loadedLevelName, which stays empty until a load happens.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreensTests : Scene
{
	[Fact]
	public void PauseStopsTimeTheListedBehavioursAndTheMusicUntilTheSecondClick()
	{
		DrivingManager manager = Level.Build();
		GameObject pause = GameObject.Find("Pause");
		AudioSource music = GameObject.Find("MusicManager").GetComponent<AudioSource>();
		Run(0.5f);
		Assert.True(music.isPlaying);
		// The first click stops travel, sets timeScale to 0, disables the manager, stops the music
		// and shows the play image. The second click restores all of these.
		Host.Click(pause);
		float distance = manager.TravelDistance;
		Run(1f);
		Assert.Equal(distance, manager.TravelDistance);
		Assert.True(PauseController.Paused && Time.timeScale == 0 && !manager.enabled && !music.isPlaying);
		Assert.Same(pause.GetComponent<PauseController>().PlayImage, pause.GetComponent<SpriteRenderer>().sprite);
		Host.Click(pause);
		Run(0.5f);
		Assert.True(manager.TravelDistance > distance && manager.enabled && music.isPlaying);
		Assert.Same(pause.GetComponent<PauseController>().PausedImage, pause.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void MuteSilencesTheMusicAndSoundEffectsAsDoesDeath()
	{
		Level.Build();
		GameObject mute = GameObject.Find("Mute");
		AudioClip clip = Level.Blank<AudioClip>("beep");
		Run(0.2f);
		Host.Click(mute);
		Assert.True(MuteButton.Muted && SoundManager.Muted);
		Assert.True(GameObject.Find("MusicManager").GetComponent<AudioSource>().mute);
		Assert.Same(mute.GetComponent<MuteButton>().MutedImage, mute.GetComponent<SpriteRenderer>().sprite);
		// The clip is missing from Host.Sounds after plays while muted and while dead. It is
		// recorded only once neither holds.
		SoundManager.PlaySound(clip);
		Host.Click(mute);
		Assert.False(GameObject.Find("MusicManager").GetComponent<AudioSource>().mute);
		SoundManager.Dead = true;
		SoundManager.PlaySound(clip);
		Assert.DoesNotContain("beep", Host.Sounds);
		SoundManager.Dead = false;
		SoundManager.PlaySound(clip);
		Assert.Contains("beep", Host.Sounds);
	}

	[Fact]
	public void SilencedSourcesStayMuteAndPersistentObjectsOutliveALoad()
	{
		AudioSource source = Level.Add<AudioSource>("Engine");
		// The source is muted on wake. A load destroys it, while the persisted object survives as
		// the same instance.
		source.gameObject.AddComponent<SilenceAudioSourceOnWake>().Source = source;
		GameObject kept = Level.Add<PersistAcrossScenes>("Kept").gameObject;
		Host.Frame(1f / 30f);
		Assert.True(source.mute);
		Application.LoadLevel("Title");
		Host.Frame(1f / 30f);
		Assert.True(source == null);
		Assert.Same(kept, GameObject.Find("Kept"));
	}

	[Fact]
	public void ScoresForTheStoryAndEndlessModeAndResetKeepsTheLastScore()
	{
		StatManager.textsSent = 3;
		StatManager.lives = 2;
		StatManager.powerUp = 0.5f;
		StatManager.carsPassed = 4;
		// Three texts, 2 lives, power 0.5 and 4 cars passed give a story score of 7 and an endless
		// score of 12. Reset keeps 7 as lastScore, and the fresh stats score 1.
		Assert.Equal(7, StatManager.GetScore());
		Assert.Equal(12, StatManager.GetScore(true));
		StatManager.Reset();
		Assert.Equal(7, StatManager.lastScore);
		Assert.Equal(1, StatManager.GetScore());
	}

	[Fact]
	public void ClickToProgressIgnoresEarlyClicksThenLoadsTheNextScene()
	{
		Level.Add<ClickToProgress>("Results").Delay = 1;
		StatManager.nextScene = "Level2";
		Run(0.3f);
		// A click before the 1 s delay does nothing. After the delay the stored next scene loads.
		Host.Click(null);
		Assert.Equal("", Application.loadedLevelName);
		Run(1f);
		Host.Click(null);
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void FadeInClickToRestartWaitsForItsFadeThenLoadsOnce()
	{
		int loads = 0;
		Host.RegisterScene("Title", () => loads++);
		FadeInClickToRestart screen = Level.Add<FadeInClickToRestart>("GameOver");
		screen.FadeDuration = 1;
		screen.NextScene = "Title";
		// A click during the fade is ignored. After the fade, two clicks load the scene only once.
		Host.Click(null);
		Run(1f);
		Assert.Equal(0, loads);
		Host.Click(null);
		Host.Click(null);
		Run(1f);
		Assert.Equal(1, loads);
	}

	[Fact]
	public void EndlessButtonIsHiddenUntilTheGameIsCompleteAndThenLoadsEndlessMode()
	{
		EndlessButton button = Level.Add<EndlessButton>("Endless");
		button.gameObject.AddComponent<SpriteRenderer>();
		button.gameObject.AddComponent<BoxCollider2D>();
		button.FadeDuration = 0.5f;
		button.NextScene = "Title";
		Run(0.6f);
		// Without the Complete key the renderer is off and a click isn't taken, yet after the fade
		// the next scene still loads.
		Assert.False(button.renderer.enabled);
		Assert.False(Host.Click(button.gameObject));
		Run(0.6f);
		Assert.Equal("Title", Application.loadedLevelName);

		// Reset clears the scene. With Complete stored, a click loads EndlessMode.
		Host.Reset();
		PlayerPrefs.SetInt("Complete", 1);
		button = Level.Add<EndlessButton>("Endless");
		button.gameObject.AddComponent<SpriteRenderer>();
		button.gameObject.AddComponent<BoxCollider2D>();
		Run(0.1f);
		Assert.True(Host.Click(button.gameObject));
		Assert.Equal("EndlessMode", Application.loadedLevelName);
	}

	[Fact]
	public void TheTitleEffectsChangeOverTime()
	{
		DrivingManager manager = Level.Build();
		Level.Add<AutoDriving>("Auto").Manager = manager;
		// Even with drift 5, AutoDriving leaves x and distance at 0 and lives at 1 after 2.2 s.
		manager.playerXDrift = 5;
		FlashIn flash = Level.Add<FlashIn>("Title");
		flash.gameObject.AddComponent<GUIText>();
		flash.delay = 1;
		flash.flashTime = 0.5f;
		SlideIn slide = Level.Add<SpriteRenderer>("Slide").gameObject.AddComponent<SlideIn>();
		slide.time = 1;
		FadeIn fade = Level.Add<SpriteRenderer>("Fade").gameObject.AddComponent<FadeIn>();
		fade.time = 1;
		HideAfterDelay hide = Level.Add<HideAfterDelay>("Hide");
		hide.Delay = 1;
		PulseImage pulse = Level.Add<SpriteRenderer>("Pulse").gameObject.AddComponent<PulseImage>();
		pulse.FlashTime = 1;
		pulse.PulseMaxSize = 2;
		OscillateColor oscillate = Level.Add<SpriteRenderer>("Oscillate").gameObject.AddComponent<OscillateColor>();
		// Frequency 90 with saturation 1 puts the hue at 45 after 0.5 s, so green matches HSB (45,
		// 1, 1).
		oscillate.oscillateFrequency = 90;
		oscillate.saturation = 1;
		PowerDown spin = Level.Add<PowerDown>("Spin");
		Run(0.5f);
		// At 0.5 s the flash is still off, the slide, fade and pulse are partway, and the hidden
		// object is at y 0. By 2.2 s the flash is on, the slide has reached 0, the hidden object
		// is at y 1.25 and the spin object has turned.
		Assert.False(flash.guiText.enabled);
		Assert.InRange(slide.transform.position.x, 0.01f, 0.49f);
		Assert.InRange(fade.GetComponent<SpriteRenderer>().color.a, 0.01f, 0.99f);
		Assert.InRange(pulse.transform.localScale.x, 1.01f, 1.99f);
		Assert.Equal(HSBColor.ToColor(45, 1, 1).g, oscillate.GetComponent<SpriteRenderer>().color.g, 1);
		Assert.Equal(0, hide.transform.position.y);
		Run(1.7f);
		Assert.True(flash.guiText.enabled);
		Assert.Equal(0, slide.transform.position.x, 3);
		Assert.Equal(1.25f, hide.transform.position.y, 3);
		Assert.NotEqual(Quaternion.identity.eulerAngles, spin.transform.eulerAngles);
		Assert.True(manager.playerXPosition == 0 && manager.TravelDistance == 0 && manager.Lives == 1);
		// Hue 90 at full saturation and brightness gives red 0.5, as in (0.5, 1, 0).
		Assert.Equal(new Color(0.5f, 1, 0).r, HSBColor.ToColor(90, 1, 1).r, 3);
	}

	[Fact]
	public void EndlessModeKeepsTheGoalAheadAndItsGameOverLoadsPostEndless()
	{
		DrivingManager manager = Level.Build();
		Level.Add<EndlessMode>("Endless").Manager = manager;
		Run(2f);
		// The goal stays 200 ahead of the distance travelled, and the distance is mirrored into
		// the stats. The endless game-over transition loads PostEndless after its delay and sets
		// AutoDriving as the next scene.
		Assert.Equal(manager.TravelDistance + 200, manager.GoalDistance);
		Assert.Equal(manager.TravelDistance, StatManager.distance);
		Level.Add<GameOverTransitionEndless>("GameOverEndless").Delay = 1;
		Run(5.1f);
		Assert.Equal("PostEndless", Application.loadedLevelName);
		Assert.Equal("AutoDriving", StatManager.nextScene);
	}
}
