/*
 * Drives the texting phone inside a built driving level by tapping its lit buttons. Path picks the
 * active buttons with red above 0.9 and orders them by falling green, which runs from yellow to
 * red. Send taps them in that order and then waits half a second. PlayUntil repeats Send when a
 * path is lit, or waits otherwise, until its condition holds or 200 rounds pass. The tests cover
 * message timing, wrong taps, queued conversations and mech mode, mexting power, the alert and
 * phone slide, the tutorial hints and pausing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PhoneTests : Scene
{
	readonly DrivingManager manager;
	readonly TextingInterface phone;
	readonly PhoneAlert alert;

	public PhoneTests()
	{
		manager = Level.Build();
		phone = GameObject.Find("Phone").GetComponent<TextingInterface>();
		alert = phone.Alert;
	}

	List<TouchTarget> Buttons()
	{
		List<TouchTarget> buttons = new List<TouchTarget>();
		for (int i = 0; i < phone.transform.childCount; i++)
		{
			TouchTarget button = phone.transform.GetChild(i).GetComponent<TouchTarget>();
			// Only children with a TouchTarget count as buttons, and the grid has 12 of them.
			if (button) buttons.Add(button);
		}
		return buttons;
	}

	static Color Colour(TouchTarget button)
	{
		return button.GetComponent<Renderer>().material.color;
	}

	// The lit path, in the order its colours run: yellow to red.
	List<TouchTarget> Path()
	{
		return Buttons().Where(b => b.gameObject.activeSelf && Colour(b).r > 0.9f).OrderByDescending(b => Colour(b).g).ToList();
	}

	void Send()
	{
		foreach (TouchTarget button in Path()) Host.Click(button.gameObject);
		Run(0.5f);
	}

	void PlayUntil(Func<bool> done)
	{
		// The 200-round cap makes a condition that is never met fail the assert instead of looping
		// forever.
		for (int i = 0; i < 200 && !done(); i++)
		{
			if (Path().Count > 0) Send(); else Run(0.5f);
		}
		Assert.True(done());
	}

	[Fact]
	public void StartBuildsTheGridPostsTheFirstMessageAndIncomingOnesArriveAfterTheirWait()
	{
		Host.Frame(1f / 30f);
		Assert.Equal(12, Buttons().Count);
		// The first message shows at start with the friend sound. The reply posts once the path is
		// tapped. The next incoming text has not arrived 0.7 s later but is there by 1.2 s.
		Assert.Equal(new[] { "where are you???" }, Host.Labels);
		Assert.Contains("friend", Host.Sounds);
		Run(0.7f);
		Send();
		Assert.Equal(new[] { "where are you???", "i'm on the bridge" }, Host.Labels);
		Run(0.7f);
		Assert.Equal(2, Host.Labels.Count);
		Run(0.5f);
		Assert.Equal("awesome! :D", Host.Labels[2]);
	}

	[Fact]
	public void APathOfDistinctButtonsRunsYellowToRedAndTappingItInOrderSendsTheText()
	{
		Run(0.7f);
		List<TouchTarget> path = Path();
		// Four distinct buttons. The first is yellow and shows its begin image, the last shows its
		// end image, and a middle one shows one image from its set.
		Assert.Equal(4, path.Distinct().Count());
		Assert.Equal(Color.yellow.g, Colour(path[0]).g, 3);
		Assert.Same(path[0].beginImage, path[0].image.TargetRenderer.sprite);
		Assert.Same(path[3].endImage, path[3].image.TargetRenderer.sprite);
		Assert.Contains(path[1].image.TargetRenderer.sprite, path[1].image.Images);
		Send();
		// After sending, the first button is green, textsSent is 1 and the reply has posted.
		Assert.Equal(Color.green.g, Colour(path[0]).g, 2);
		Assert.Equal(1, StatManager.textsSent);
		Assert.Equal("i'm on the bridge", Host.Labels[1]);
	}

	[Fact]
	public void AWrongTapPostsAGarbledTextThenAnApologyAndANewPath()
	{
		Run(0.7f);
		List<TouchTarget> path = Path();
		// Tapping the second button first is wrong. A garbled text posts at once and an apology
		// from this list a second later. A new path of three buttons is lit, and nothing counts as
		// sent.
		Host.Click(path[1].gameObject);
		Assert.Equal(2, Host.Labels.Count);
		Assert.NotEqual("i'm on the bridge", Host.Labels[1]);
		Run(1f);
		Assert.Contains(Host.Labels[2], new[] { "whups", "sorry", "whoops", "err", "gdi", "dang", "dangit", "crap" });
		Assert.Equal(3, Path().Count);
		Assert.Equal(0, StatManager.textsSent);
	}

	[Fact]
	public void TheNextConversationComesFromTheReaderWaitsForItsWAndAPercentSignBeginsMechMode()
	{
		phone.MechButton = Level.Make("MechButton");
		phone.FightMode = Level.Make("FightMode");
		phone.MechButton.SetActive(false);
		phone.FightMode.SetActive(false);
		// This is queued ahead of the file. The *w! message is still absent 5 s after "bring it"
		// but present by 6.5 s. The % line turns on mech and zen mode, and 0.3 s later the mech
		// button and fight mode are showing.
		ConversationReader.QueueConversation(new[] { "*w!ready?", "%" });
		PlayUntil(() => Host.Labels.Contains("bring it"));
		Run(5f);
		Assert.DoesNotContain("ready?", Host.Labels);
		Run(1.5f);
		Assert.Contains("ready?", Host.Labels);
		PlayUntil(() => Host.Labels.Count == 0);
		Assert.True(phone.mechMode && manager.zenMode);
		Run(0.3f);
		Assert.True(phone.MechButton.activeSelf && phone.FightMode.activeSelf);
	}

	[Fact]
	public void AfterTheFirstConversationOneFromTheFileFollows()
	{
		PlayUntil(() => Host.Labels.Contains("bring it"));
		// Any of these first lines shows that a conversation from the file followed the built-in
		// one.
		string[] heads = { "hey did you feed the cat", "what time is the movie", "are you coming to the party", "did you see my message" };
		PlayUntil(() => Host.Labels.Intersect(heads).Any());
	}

	[Fact]
	public void MextingAddsPowerPerTextAndHideAfterSuccessHidesThePhoneAndItsAlert()
	{
		// In mexting mode one send adds (n + √n) × 1.25 power for an n-button path. With 4 buttons
		// that is (4 + 2) × 1.25 = 7.5, shown rounded up as 8%.
		phone.mextingMode = true;
		phone.BatterySprite = Level.Add<SpriteRenderer>("Battery").gameObject;
		phone.CompleteSprite = Level.Make("Complete");
		phone.CompleteSprite.SetActive(false);
		Run(1f);
		int targets = Path().Count;
		Assert.InRange(targets, 3, 6);
		phone.HideAfterSuccess = true;
		Send();
		Assert.Equal((targets + Mathf.Sqrt(targets)) * 1.25f, StatManager.powerUp, 3);
		Assert.Equal(new[] { Mathf.CeilToInt(StatManager.powerUp) + "%" }, Host.Labels);
		Run(0.5f);
		// With HideAfterSuccess set, half a second after the send the phone is hidden and its
		// alert totally hidden.
		Assert.False(phone.IsShowing());
		Assert.True(alert.TotallyHidden);

		phone.FadeOutBatterySprite();
		Run(0.4f);
		// The battery sprite fades to zero alpha within 0.4 s, and the complete sprite comes on.
		Assert.Equal(0, phone.BatterySprite.GetComponent<SpriteRenderer>().color.a, 3);
		Assert.True(phone.CompleteSprite.activeSelf);
	}

	[Fact]
	public void ASuccessListenerShowsItsAlertInPlaceOfTheNextMessage()
	{
		// With a success listener, a completed send shows the listener's alert and no further
		// message posts.
		phone.SuccessListener = Level.Add<AlertOnSuccess>("Listener");
		phone.SuccessListener.Alert = Level.Make("Well done");
		phone.SuccessListener.Alert.SetActive(false);
		Run(0.7f);
		Send();
		Run(2f);
		Assert.True(phone.SuccessListener.Alert.activeSelf);
		Assert.Equal(new[] { "where are you???" }, Host.Labels);
	}

	[Fact]
	public void TheAlertShowsNewTextsAndATapShowsOrHidesThePhone()
	{
		Run(0.5f);
		SpriteRenderer icon = alert.GetComponent<SpriteRenderer>();
		// A new message sets the NewText icon. A tap opens the phone at x 4.8 with the Usable
		// icon, a second tap slides it to 8.6, and HideAlert moves the alert to x 12.
		Assert.Same(alert.NewText, icon.sprite);
		Host.Click(alert.gameObject);
		Run(1f);
		Assert.True(phone.IsShowing());
		Assert.Same(alert.Usable, icon.sprite);
		Assert.Equal(4.8f, phone.transform.localPosition.x, 2);
		Host.Click(alert.gameObject);
		Run(1f);
		Assert.False(phone.IsShowing());
		Assert.Equal(8.6f, phone.transform.localPosition.x, 2);
		alert.HideAlert();
		Run(1f);
		Assert.Equal(12, alert.transform.localPosition.x, 2);
	}

	[Fact]
	public void ADelayedShowShowsThePhoneLater()
	{
		// A one-second show delay keeps the phone hidden at 0.5 s. It shows by 1.5 s.
		alert.DelayOnShow = 1;
		Run(0.5f);
		Assert.False(phone.IsShowing());
		Run(1f);
		Assert.True(phone.IsShowing() && !alert.TotallyHidden);
	}

	[Fact]
	public void TheTutorialShowsOneHintAtATime()
	{
		TutorialManager tutorial = Level.Add<TutorialManager>("Tutorial");
		tutorial.HowToDriveText = Level.Add<GUIText>("Drive");
		tutorial.HowToOpenPhoneText = Level.Add<GUIText>("Open");
		tutorial.HowToTextText = Level.Add<GUIText>("Text");
		tutorial.DriveController = manager;
		tutorial.Phone = phone;
		tutorial.Alert = alert;
		alert.TotallyHidden = true;
		// Joins the names of the enabled hint texts, so a single name or an empty string shows
		// that at most one hint is lit.
		Func<string> hint = () => string.Concat(new[] { tutorial.HowToDriveText, tutorial.HowToOpenPhoneText, tutorial.HowToTextText }.Where(t => t.enabled).Select(t => t.name));
		Run(1f);
		Assert.Equal("Drive", hint());
		// A sideways move completes the drive hint. By 3.1 s the open-phone hint shows and the
		// alert is revealed.
		manager.playerXPosition = 1;
		Run(3.1f);
		Assert.Equal("Open", hint());
		Assert.False(alert.TotallyHidden);
		Host.Click(alert.gameObject);
		Run(1.1f);
		Assert.Equal("Text", hint());
		Run(5.1f);
		// No hint remains 5.1 s after the texting hint appears.
		Assert.Equal("", hint());
	}

	[Fact]
	public void ATapWhilePausedDoesNothing()
	{
		Run(0.7f);
		// While paused, taps neither send nor post, leaving only the first message.
		PauseController.Paused = true;
		Send();
		Assert.Equal(0, StatManager.textsSent);
		Assert.Single(Host.Labels);
	}
}
