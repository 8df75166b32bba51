/*
 * Drives the game's scenes through the test host in play order, from the menu and intro through
 * levels 2 and 3 to the credits, plus a story teller, boss fight and singleton built by hand. Time
 * moves only through Host.Run and Host.Frame, so checks come in pairs just before and just after
 * an expected change, bracketing its timing. Teller and Story fill private fields through
 * Host.SetField.
 */
using System;
using GGJ_Melrilor_2016;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameFlowTests : Fresh
{
	[Fact]
	public void MenuClickLoadsTheIntro()
	{
		Load(0);
		// The level index is read one frame after the click, and finding the intro controller by
		// name shows that level 1's objects are registered.
		Levels.Get<IE_Menu>("Start Button").Clicked();
		Host.Frame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Levels.Named.ContainsKey("Intro Controller"));
	}

	[Fact]
	public void IntroShowsEachPartFadedInTypesItsTextsThenLoadsTheFirstLevel()
	{
		Load(1);
		RawImage back = Levels.Get<RawImage>("Background");
		RawImage fader = Levels.Get<RawImage>("Fader");
		Text text = Levels.Get<Text>("Story Part 1");
		CanvasGroup group = Levels.Get<CanvasGroup>("Story Part 1");
		// The runs below total 0.5, 1.6, 3.1, 5.1, 6.6, 10.6, 14.0, 26.4 and 26.9 s since the
		// load, and each check holds at its total.
		Host.Run(0.5f);
		Texture first = back.texture;
		Assert.NotNull(first);
		Assert.InRange(fader.color.a, 0.4f, 0.6f);
		Assert.False(Levels.Named["Story Part 2"].activeSelf);
		Host.Run(1.1f);
		Assert.Equal(0, fader.color.a, 1);
		Assert.InRange(group.alpha, 0.4f, 0.7f);
		// At 1.6 s the group is still fading in with nothing typed, so typing waits for the fade.
		Assert.Equal("", text.text);
		Host.Run(1.5f);
		Assert.InRange(text.text.Length, 10, 20);
		Assert.StartsWith("2016. The", text.text);
		Host.Run(2);
		Assert.Equal("2016. The ritual begins.", text.text);
		Assert.Equal(1, group.alpha);
		Host.Run(1.5f);
		Assert.Equal("", text.text);
		Assert.InRange(group.alpha, 0.2f, 0.8f);
		Host.Run(4);
		Assert.Equal("Unit 018 wakes up.", text.text);
		Host.Run(3.4f);
		// By 14.0 s the background texture is swapped and part 1 has handed over to part 2; level
		// 2 then loads between 26.4 and 26.9 s.
		Assert.NotSame(first, back.texture);
		Assert.False(text.gameObject.activeSelf);
		Assert.True(Levels.Named["Story Part 2"].activeSelf);
		Host.Run(12.4f);
		Assert.Equal(1, Application.loadedLevel);
		Host.Run(0.5f);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void StoryTellerPlaysTheClipsInTurnAfterTheirDelaysThenCallsBack()
	{
		// Story(0.5, 1, 0, 2) is one story: a 0.5 s delay and a 1 s clip, then no delay and a 2 s
		// clip, so audio plays from 0.5 to 3.5 s. The checks at 0.4, 0.6, 2.6 and 3.6 s fall
		// before the first clip, inside it, inside the second clip and after the end. The callback
		// runs only at the end, and with its one story used up the teller refuses a second
		// request.
		StoryTellerManager teller = Teller(false, Story(0.5f, 1, 0, 2));
		AudioSource source = teller.GetComponent<AudioSource>();
		bool told = false;
		Assert.True(teller.PlayNextStory(() => told = true));
		Host.Run(0.4f);
		Assert.False(source.isPlaying);
		Host.Run(0.2f);
		Assert.True(source.isPlaying);
		Host.Run(2);
		Assert.True(source.isPlaying);
		Assert.False(told);
		Host.Run(1);
		Assert.True(told);
		Assert.False(source.isPlaying);
		Assert.False(teller.PlayNextStory(null));
	}

	[Fact]
	public void OpeningPlaysTheSoundShowsTheTextSwapsAnimatorsHandsOverThenWakesTheEnemies()
	{
		Load(2);
		GameObject cam = Levels.Named["Intro Camera"];
		IE_Enemy drone = Levels.Get<IE_Enemy>("Drone");
		// The totals are 0.6, 1.6, 2.1, 3.6, 6.4 and 6.6 s, and the drone wakes between the last
		// two. At 2.1 s the player takes over, which is the moment Play and Start2 wait for.
		Host.Run(0.6f);
		Assert.Equal(0.2f, cam.GetComponent<AudioSource>().volume);
		Assert.True(Levels.Get<AudioSource>("Music").isPlaying);
		Host.Run(1);
		Assert.False(Levels.Named["First Animator"].activeSelf);
		Assert.True(Levels.Named["Other Animators"].activeSelf);
		Host.Run(0.5f);
		Assert.True(Levels.Named["Player"].activeSelf);
		Assert.False(cam.GetComponent<Camera>().enabled);
		Host.Run(1.5f);
		Assert.StartsWith("(Wireless bağlantı", Levels.Get<Text>("Message").text);
		Host.Run(2.8f);
		Assert.False(drone.enabled);
		Host.Run(0.2f);
		Assert.True(drone.enabled);
		Assert.True(Levels.Get<IE_SpiritualAI>("Spiritual").enabled);
		Assert.False(cam.activeSelf);
	}

	[Fact]
	public void WalkingTheFirstLevelEnablesTheSkillPairsOpensTheGroupAndSwitchesLevel()
	{
		Load(2);
		IE_HandsController hands = Levels.Get<IE_HandsController>("Hands");
		Host.Run(2.1f);
		Hold(2.7f, KeyCode.W); // to z 16
		Assert.True(hands.b_2Enabled && hands.b_5Enabled);
		Assert.False(hands.b_3Enabled || hands.b_6Enabled);
		Assert.True(Levels.Get<Image>("Pull Icon").enabled && Levels.Get<Image>("Teleport Icon").enabled);
		Assert.False(Levels.Get<Image>("Freeze Icon").enabled);
		Host.Run(4.5f);
		Assert.StartsWith("(Wireless bağlantı kuruldu.) Birim 018, atom", Levels.Get<Text>("Message").text);
		Assert.True(Levels.Get<AudioSource>("Skill Trigger TwoFive").isPlaying);
		Assert.False(Levels.Named["AI Group"].activeSelf);
		Hold(5.7f, KeyCode.W); // past z 20 and 40 into the exit at 50
		// The AI group, the 3 and 6 pair and their icons turn on only after the exit at 50, where
		// the HUD hides and the camera fades; level 3 loads 2.7 to 3.0 s later.
		Assert.True(Levels.Named["AI Group"].activeSelf);
		Assert.True(hands.b_3Enabled && hands.b_6Enabled);
		Assert.True(Levels.Get<Image>("Freeze Icon").enabled && Levels.Get<Image>("Hack Icon").enabled);
		Assert.False(Levels.Named["HUD"].activeSelf);
		Assert.True(Levels.Get<Animator>("Main Camera").GetBool("FadeOut"));
		Host.Run(2.7f);
		Assert.Equal(2, Application.loadedLevel);
		Host.Run(0.3f);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void DoorClosesTheChoiceShowsAndQBringsTheRitualistsWhoseEndLoadsTheCredits()
	{
		Load(3);
		IE_LevelFlowLast flow = Levels.Get<IE_LevelFlowLast>("Level Flow");
		// This E comes before the door closes and the choice shows, so the later Q decides the
		// side.
		Press(KeyCode.E);
		Hold(0.8f, KeyCode.W);
		Assert.True(Levels.Get<Animator>("Door").GetBool("Close"));
		Assert.True(flow.go_SelectionUI.activeSelf);
		Assert.NotEqual(0, Levels.Get<RectTransform>("Choice AI").anchoredPosition.y);
		Press(KeyCode.Q);
		Assert.False(flow.go_SelectionUI.activeSelf);
		Assert.True(flow.go_RotateParticle.activeSelf);
		Host.Run(2.1f);
		Assert.InRange(flow._Rotator.transform.eulerAngles.y, 50, 75);
		Assert.True(Levels.Named["Ritualists"].activeSelf && flow.go_RitualistBoss.activeSelf);
		Assert.False(Levels.Named["AIs"].activeSelf || flow.go_Terevi.activeSelf);
		Assert.True(Levels.Get<Animator>("Main Camera").GetBool("Whiten"));
		// Two clicks three seconds apart lead to the ritualist ending on as_This with the action
		// source muted, and level 4 follows within 20 s.
		Press(KeyCode.Mouse0);
		Host.Run(3);
		Press(KeyCode.Mouse0);
		Host.Run(3);
		Assert.Equal("Ritualist Ending", flow.as_This.clip.name);
		Assert.True(flow.as_This.isPlaying);
		Assert.Equal(0, flow.as_ActionSource.volume);
		Host.Run(20);
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void BossFightTurnsTheControlsOffShowsAllSkillsLockedThenTheChoice()
	{
		GameObject parts = new GameObject("Parts");
		// Parts stays inactive so Unity runs none of the callbacks of the canvas, images and
		// controllers on it; only the boss component acts.
		parts.SetActive(false);
		IE_BossFightFlow boss = new GameObject("Boss").AddComponent<IE_BossFightFlow>();
		IE_SkillCanvas canvas = boss._SkillCanvas = parts.AddComponent<IE_SkillCanvas>();
		Image[] icons = new Image[6];
		for (int i = 0; i < 6; i++)
		{
			icons[i] = parts.AddComponent<Image>();
			icons[i].enabled = false;
		}
		canvas.img_GrabObject = icons[0];
		canvas.img_PullObject = icons[1];
		canvas.img_TimeFreeze = icons[2];
		canvas.img_MiniRocket = icons[3];
		canvas.img_Teleport = icons[4];
		canvas.img_Hack = icons[5];
		boss._PlayerController = parts.AddComponent<IE_PlayerController>();
		boss._CameraController = parts.AddComponent<IE_CameraController>();
		boss.go_HandsManager = new GameObject("Hands");
		GameObject choice = boss.go_SelectionUI = new GameObject("Selection UI");
		choice.SetActive(false);
		// One frame is enough for the boss flow to turn off both controllers and the hands and to
		// show all six icons nearly transparent. The choice then appears between 2.9 and 3.1 s.
		Host.Frame();
		Assert.False(boss._PlayerController.enabled || boss._CameraController.enabled);
		Assert.False(boss.go_HandsManager.activeSelf);
		Assert.All(icons, icon => Assert.True(icon.enabled && icon.color.a < 0.2f));
		Host.Run(2.9f);
		Assert.False(choice.activeSelf);
		Host.Run(0.2f);
		Assert.True(choice.activeSelf);
	}

	[Fact]
	public void CreditsFadeTheThanksInAndOutThenTheSecondTextInAndQuit()
	{
		Load(4);
		Text thanks = Levels.Get<Text>("Thanks");
		Text team = Levels.Get<Text>("Team");
		// The totals are 1.1, 7.2, 9.2, 10.3 and 15.3 s. In turn the thanks is shown, then faded
		// and disabled, the team text is enabled, then fully shown, and the quit comes between the
		// last two.
		Host.Run(1.1f);
		Assert.StartsWith("GGJ ritüdelimizi", thanks.text);
		Assert.Equal(1, thanks.color.a, 3);
		Assert.False(team.enabled);
		Host.Run(6.1f);
		Assert.False(thanks.enabled);
		Assert.Equal(0, thanks.color.a, 3);
		Host.Run(2);
		Assert.True(team.enabled);
		Host.Run(1.1f);
		Assert.Equal(1, team.color.a, 3);
		Assert.False(Host.hasQuit);
		Host.Run(5);
		Assert.True(Host.hasQuit);
	}

	[Fact]
	public void ZeroFadesAreSkippedAndTextsAreTypedAndClearedAtTheirRates()
	{
		Load(1);
		// Zeroed after the load but before the first frame, so both components see zero durations
		// from the start.
		Host.SetField(Levels.Get<IntroSceneController>("Intro Controller"), "m_screenFadeDuration", 0f);
		UI_TextViewer viewer = Levels.Get<UI_TextViewer>("Story Part 1");
		Host.SetField(viewer, "m_fadeDuration", 0f);
		Text text = viewer.GetComponent<Text>();
		CanvasGroup group = viewer.GetComponent<CanvasGroup>();
		Host.Frame();
		Assert.Equal(0, Levels.Get<RawImage>("Fader").color.a);
		Assert.Equal(1, group.alpha);
		Host.Run(0.5f);
		Assert.Equal("2016. Th", text.text);
		Host.Run(3);
		Assert.Equal("2016. The ritual begins.", text.text);
		Host.Run(0.2f);
		Host.Frame(0.5f / 60); // half a letter: 8.5 cleared
		// 24 letters minus 8.5 cleared leaves 15.5, which shows as 15 letters.
		Assert.Equal("2016. The ritua", text.text);
		Host.Run(0.4f);
		Assert.StartsWith("Un", text.text);
		Assert.Equal(1, group.alpha);
		Host.Run(3.5f);
		Assert.True(Levels.Named["Story Part 2"].activeSelf);
	}

	[Fact]
	public void StoryTellerRefusesANewStoryWhileOnePlays()
	{
		StoryTellerManager teller = Teller(false, Story(0, 1), Story(0, 1));
		int told = 0;
		teller.PlayNextStory(() => told++);
		// Refused while the first story plays, and its +10 callback never runs, so the total ends
		// at 1 + 100 = 101.
		Assert.False(teller.PlayNextStory(() => told += 10));
		Host.Run(1.1f);
		Assert.Equal(1, told);
		Assert.True(teller.PlayNextStory(() => told += 100));
		Host.Run(1.1f);
		Assert.Equal(101, told);
	}

	[Fact]
	public void OnlyOneManagerLivesAndOnlyAProtectedOneOutlivesALoadUntilQuit()
	{
		StoryTellerManager made = StoryTellerManager.CreateInstance();
		Assert.Same(made, StoryTellerManager.Instance);
		Assert.Null(StoryTellerManager.CreateInstance());
		GameObject second = new GameObject("Second", typeof(StoryTellerManager));
		// == is used because Unity's overloaded operator reports a destroyed object as null while
		// the C# reference stays set; the extra manager was destroyed.
		Assert.True(second == null);
		Assert.Same(made, StoryTellerManager.Instance);
		Load(0);
		Assert.True(made == null);
		// _loadingProtected lets this manager outlive the next load, unlike the one that died at
		// the first load. Only the quit and a frame destroy it and clear Instance.
		StoryTellerManager kept = Teller(true);
		Load(0);
		Assert.Same(kept, StoryTellerManager.Instance);
		Application.Quit();
		Host.Frame();
		Assert.True(kept == null);
		Assert.Null(StoryTellerManager.Instance);
	}

	[Theory]
	[InlineData(KeyCode.E, true, 15)]
	[InlineData(KeyCode.Q, false, 20)]
	public void EachChoiceBringsTheOtherSideWhoseEndingPlaysOnlyAtACountOfZero(KeyCode key, bool ai, float wait)
	{
		// E brings the AI side and Q the ritualists; W is held first so the key lands while the
		// choice shows. Level 4 loads between wait − 0.2 and wait + 0.2 s after the second death,
		// e.g. 14.8 to 15.2 s for the AI side.
		Load(3);
		IE_LevelFlowLast flow = Levels.Get<IE_LevelFlowLast>("Level Flow");
		Hold(0.8f, KeyCode.W);
		Press(key);
		Host.Run(2.1f);
		Assert.True((ai ? flow.go_AIs : flow.go_Rits)[0].activeSelf && (ai ? flow.go_Terevi : flow.go_RitualistBoss).activeSelf);
		Action dead = ai ? flow.AIDead : flow.RitualistDead;
		// The first death leaves as_This without a clip; only the second one sets the ending.
		dead();
		Host.Frame();
		Assert.Null(flow.as_This.clip);
		dead();
		Assert.Equal(ai ? "AI Ending" : "Ritualist Ending", flow.as_This.clip.name);
		Host.Run(wait - 0.2f);
		Assert.Equal(3, Application.loadedLevel);
		Host.Run(0.4f);
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void TriggersIgnoreOthersAndASkillTriggerActsOnce()
	{
		Load(2);
		IE_HandsController hands = Levels.Get<IE_HandsController>("Hands");
		// A centre of 33 and a size of 36 span z 15 to 51, across every trigger, yet none of them
		// reacts to it.
		BoxCollider crate = new GameObject("Crate").AddComponent<BoxCollider>();
		crate.center = new Vector3(0, 1, 33);
		crate.size = new Vector3(1, 1, 36); // across the triggers at z 16 to 50
		Host.Run(3.5f);
		Assert.False(hands.b_2Enabled || hands.b_3Enabled);
		Assert.False(Levels.Named["AI Group"].activeSelf);
		Assert.True(Levels.Named["HUD"].activeSelf);
		Hold(2.6f, KeyCode.W); // in, out, in again
		Host.Run(2);
		Hold(0.5f, KeyCode.S);
		Hold(0.5f, KeyCode.W);
		Assert.NotEmpty(Levels.Get<Text>("Message").text);
		Hold(1, KeyCode.W);
		Assert.True(Levels.Named["AI Group"].activeSelf);
		Load(3);
		crate = new GameObject("Crate").AddComponent<BoxCollider>();
		crate.center = new Vector3(0, 1, 5);
		Host.Run(0.5f);
		Assert.False(Levels.Named["Selection UI"].activeSelf);
	}

	static StoryTellerManager Teller(bool kept, params StoryTellerManager.Story[] stories)
	{
		GameObject go = new GameObject("Teller");
		go.SetActive(false);
		StoryTellerManager teller = go.AddComponent<StoryTellerManager>();
		Host.SetField(teller, "m_stories", stories);
		Host.SetField(teller, "_loadingProtected", kept);
		go.SetActive(true);
		return teller;
	}

	// Each part: its delay, then its clip's length.
	static StoryTellerManager.Story Story(params float[] parts)
	{
		var list = new StoryTellerManager.StoryPart[parts.Length / 2];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = new StoryTellerManager.StoryPart();
			Host.SetField(list[i], "m_startDelay", parts[2 * i]);
			// 44100 samples at 44100 Hz on one channel make a clip of the given seconds. An odd
			// last value is dropped by the halving above.
			Host.SetField(list[i], "m_clip", AudioClip.Create("Part", (int)(44100 * parts[2 * i + 1]), 1, 44100, false));
		}
		var story = new StoryTellerManager.Story();
		Host.SetField(story, "m_storyParts", list);
		return story;
	}
}
