// Menu screens, the back key, the how-to-play tips and the settings, on the objects the
// menu scripts use and look up by name.
using System;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
	/// <summary>
	/// Errors logged by the engine are collected here, and Dispose fails the test if any were
	/// logged.
	/// </summary>
	readonly System.IO.StringWriter errors = Parts.CatchErrors();

	/// <summary>
	/// Both resets keep static menu choices and engine objects from carrying over from other tests.
	/// </summary>
	public MenuTests() { Engine.Clear(); Parts.ResetConfig(); }

	public void Dispose()
	{
		Engine.Clear();
		Parts.ResetConfig();
		Assert.Equal("", errors.ToString());
	}

	/// <summary>
	/// Panels start one 720-pixel screen below and slide up to zero.
	/// </summary>
	static readonly Vector3 below = new Vector3(0f, -720f, 0f);

	// A screen of MainMenu whose panel slides up from below the screen to show it.
	static MenuScreen NewScreen(string name, GameObject menu, bool startup)
	{
		// The screen's visible part is a child Panel, and its 0.2 s slide is the motion the
		// assertions read.
		MenuScreen screen = Parts.Add<MenuScreen>(name, menu);
		screen.enabledOnStartup = startup;
		Parts.Slide(Parts.Make("Panel", screen.gameObject), below, Vector3.zero, 0.2f);
		return screen;
	}

	/// <summary>
	/// The true argument includes inactive children, so the panel of a hidden screen can still be
	/// read.
	/// </summary>
	static Vector3 Panel(MenuScreen screen) { return screen.GetComponentsInChildren(typeof(TweenPosition), true)[0].transform.localPosition; }

	static UIButtonActivate Activator(string name, GameObject parent, GameObject target, bool state)
	{
		// A click sets target active or inactive according to state. The hide button, for example,
		// switches the whole MainMenu off.
		UIButtonActivate button = Parts.Add<UIButtonActivate>(name, parent);
		button.target = target;
		button.state = state;
		return button;
	}

	[Fact]
	public void MenuScreens_ButtonSlidesOneScreenOutAndTheNextIn_InstantlyWhenTheMenuWasHidden()
	{
		// These object names are the ones the menu scripts look up, so changing them would break
		// the lookup.
		GameObject menu = Parts.Make("MainMenu"), abstracts = Parts.Make("MenuAbstractButtons");
		UIButtonActivate hide = Activator("HideMenuAbstractButton", abstracts, menu, false);
		Activator("ShowMenuAbstractButton", abstracts, menu, true);
		MenuScreen splash = NewScreen("Splash", menu, true), settings = NewScreen("Settings", menu, false);
		// The settings panel shows its extras once it has slid in, and hides them when it slides out.
		GameObject panel = settings.GetComponentInChildren<TweenPosition>().gameObject, extras = Parts.Make("Extras", settings.gameObject);
		ToggleActiveOnTween toggle = panel.AddComponent<ToggleActiveOnTween>();
		toggle.target = extras;
		// With Forward, extras is switched on when the panel's tween ends forward (slid in) and
		// off when it ends in reverse.
		toggle.enableDirection = AnimationOrTween.Direction.Forward;
		GotoMenuScreenButton toSettings = Parts.Add<GotoMenuScreenButton>("SettingsButton", splash.gameObject);
		toSettings.target = settings;
		// The switch waits 0.3 s. At 0.25 s the splash panel is already below but still active,
		// and by 0.75 s splash is off and settings has slid to zero.
		toSettings.waitTime = 0.3f;
		toSettings.gameObject.AddComponent<BoxCollider>();
		EnableColliderOnClick lockButton = toSettings.gameObject.AddComponent<EnableColliderOnClick>();
		// The button's own collider is the target. Right after the click both it and the menu
		// camera are off.
		lockButton.target = new Collider[] { toSettings.collider };
		Camera menuCamera = Parts.Add<Camera>("MenuCamera");
		toSettings.gameObject.AddComponent<ActivateCameraOnClick>().target = menuCamera;
		GotoMenuScreenButton toSplash = Parts.Add<GotoMenuScreenButton>("BackButton", abstracts);
		toSplash.target = splash;
		OnFinishLoad loader = Parts.Add<OnFinishLoad>("Loader");
		// BeginPlay on the loader brings up the menu with only the startup screen. Half a second
		// later splash is at zero and settings, not enabled on startup, is still off.
		loader.menuScreen = menu;

		Engine.RunFrame(0.05f);
		loader.gameObject.SendMessage("BeginPlay", null, SendMessageOptions.RequireReceiver);
		Parts.Run(0.5f);
		Assert.Equal(Vector3.zero, Panel(splash));
		Assert.False(settings.gameObject.activeSelf);

		Parts.Click(toSettings);
		Assert.False(toSettings.collider.enabled || menuCamera.enabled);
		Parts.Run(0.25f);
		Assert.Equal(below, Panel(splash));
		Assert.True(splash.gameObject.activeSelf);
		Parts.Run(0.5f);
		Assert.False(splash.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, Panel(settings));
		Assert.True(extras.activeSelf);
		Assert.Same(settings, MenuScreen.GetCurrentMenuScreen());

		// When the menu was hidden, the back button shows it and switches instantly: splash is at
		// zero and settings and its extras are off without a single frame being run.
		Parts.Click(hide);
		Assert.False(menu.activeSelf);
		Parts.Click(toSplash);
		Assert.True(menu.activeSelf && splash.gameObject.activeSelf);
		Assert.False(settings.gameObject.activeSelf || extras.activeSelf);
		Assert.Equal(Vector3.zero, Panel(splash));
		Assert.Same(splash, MenuScreen.GetCurrentMenuScreen());
	}

	[Fact]
	public void BackKey_EachEscapePressStepsBackOneMenuLevel_ThenQuits()
	{
		GameObject menu = Parts.Make("MainMenu"), abstracts = Parts.Make("MenuAbstractButtons");
		UIButtonActivate hide = Activator("HideMenuAbstractButton", abstracts, menu, false);
		UIButtonActivate show = Activator("ShowMenuAbstractButton", abstracts, menu, true);
		// These screens have no sliding panels, so each step of the back key takes effect without
		// waiting for tweens.
		MenuScreen splash = Parts.Add<MenuScreen>("Splash", menu), about = Parts.Add<MenuScreen>("About", menu);
		splash.enabledOnStartup = true;
		GameObject settingsPage = Parts.Make("SettingsPage", splash.gameObject), quitPage = Parts.Make("QuitPage", splash.gameObject);
		GotoMenuScreenButton toAbout = Parts.Add<GotoMenuScreenButton>("AboutButton", splash.gameObject), toSplash = Parts.Add<GotoMenuScreenButton>("ShowSplash", abstracts);
		toAbout.target = about;
		toSplash.target = splash;
		InputManager input = Parts.Add<InputManager>("campos");
		input.mainMenu = menu;
		input.showMenuAbstractButton = show.gameObject;
		input.showSplashScreenAbstractButton = toSplash.gameObject;
		input.splashScreen = splash;
		input.settingsMenuPage = settingsPage;
		input.quitMenuPage = quitPage;
		// Each close button switches off its own page, and the back key uses it to step out of
		// that page.
		input.goBackSettingsMenuPageButton = Activator("CloseSettings", settingsPage, settingsPage, false).gameObject;
		input.goBackQuitMenuPageButton = Activator("CloseQuit", quitPage, quitPage, false).gameObject;
		// Before the presses the About screen is current and the menu is hidden, and a pause comes
		// between.
		Parts.Run(0.1f);
		Parts.Click(toAbout);
		Parts.Run(0.2f);
		Parts.Click(hide);
		// A pause (timeScale 0) on the way leaves the key working.
		Time.timeScale = 0f;
		Parts.Run(0.1f);
		Time.timeScale = 1f;

		// A press holds the key for three frames.
		Action press = () => {
			// Holding the key for 0.15 s is three 0.05 s frames. The 0.3 s run after release lets
			// each step settle before the next press.
			Engine.keysHeld.Add(KeyCode.Escape);
			Parts.Run(0.15f);
			Engine.keysHeld.Remove(KeyCode.Escape);
			Parts.Run(0.3f);
		};
		// The five presses walk back one level each. The first shows the menu on About, the second
		// returns to splash, the third closes the settings page, the fourth closes the quit page,
		// and only the fifth asks to quit.
		press();
		Assert.True(menu.activeSelf);
		Assert.Same(about, MenuScreen.GetCurrentMenuScreen());
		press();
		Assert.Same(splash, MenuScreen.GetCurrentMenuScreen());
		Assert.False(about.gameObject.activeSelf);
		Assert.True(settingsPage.activeSelf && quitPage.activeSelf);
		press();
		Assert.True(!settingsPage.activeSelf && quitPage.activeSelf);
		press();
		Assert.False(quitPage.activeSelf || Engine.quitRequested);
		press();
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void Tips_NextAndPreviousWrap_PageButtonsPick_AndReopeningKeepsThePage()
	{
		GameObject menu = Parts.Make("MainMenu");
		MenuScreen splash = Parts.Add<MenuScreen>("Splash", menu), howTo = Parts.Add<MenuScreen>("HowToPlay", menu);
		splash.enabledOnStartup = true;
		HowToPlayTipsManager tips = Parts.Add<HowToPlayTipsManager>("Tips", howTo.gameObject);
		tips.tips = new TipObject[3];
		tips.buttons = new TipButton[3];
		// Three tips each slide from x = 800 to zero, grouped as tween group 1. Each tip has a lit
		// page-button object and a dark one.
		for (int i = 0; i < 3; i++) {
			GameObject tip = Parts.Make("Tip" + i, tips.gameObject);
			TweenPosition slide = Parts.Slide(tip, new Vector3(800f, 0f, 0f), Vector3.zero, 0.2f);
			slide.tweenGroup = 1;
			tips.tips[i] = new TipObject { gameObject = tip, tweens = new UITweener[] { slide } };
			tips.buttons[i] = new TipButton { active = Parts.Make("On" + i, tips.gameObject), inactive = Parts.Make("Off" + i, tips.gameObject) };
		}
		// Showing the How to Play screen tells the tips manager, which sets the shown tip.
		howTo.gameObject.AddComponent<OnShowHowToPlayScreen>().tipsManager = tips;
		GotoMenuScreenButton open = Parts.Add<GotoMenuScreenButton>("HowToPlayButton", splash.gameObject), back = Parts.Add<GotoMenuScreenButton>("Back", howTo.gameObject);
		open.target = howTo;
		back.target = splash;
		ActivateNextTip next = Parts.Add<ActivateNextTip>("Next", howTo.gameObject);
		ActivatePrevTip prev = Parts.Add<ActivatePrevTip>("Prev", howTo.gameObject);
		ActivateTip page1 = Parts.Add<ActivateTip>("Page1", howTo.gameObject);
		next.tipsManager = prev.tipsManager = page1.tipsManager = tips;
		// num is the zero-based tip index: this button is expected to show tip 1.
		page1.num = 1;

		// The one tip slid in with its page button lit; the others are out with theirs dark.
		Func<Component, int> shown = button => {
			// The helper clicks, runs 0.5 s, then checks that each button shows exactly one of its
			// lit and dark objects, and that the lit tip is at x = 0 and the dark ones at 800. It
			// returns the one lit index, or -1 if none is lit.
			Parts.Click(button);
			Parts.Run(0.5f);
			int on = -1;
			for (int i = 0; i < 3; i++) {
				bool lit = tips.buttons[i].active.activeSelf;
				Assert.NotEqual(lit, tips.buttons[i].inactive.activeSelf);
				Assert.Equal(lit ? 0f : 800f, tips.tips[i].gameObject.transform.localPosition.x);
				if (lit) { Assert.Equal(-1, on); on = i; }
			}
			return on;
		};
		Parts.Run(0.1f);
		Assert.Equal(0, shown(open));
		// From tip 0, previous wraps to 2, and next from 2 wraps back to 0.
		Assert.Equal(2, shown(prev));
		Assert.Equal(0, shown(next));
		Assert.Equal(1, shown(page1));
		Parts.Click(back);
		Parts.Run(0.5f);
		// Reopening the screen shows tip 1 again, the last one picked, not tip 0.
		Assert.Equal(1, shown(open));
	}

	[Fact]
	public void Settings_ChoicesAreKeptForTheNextGame_AndTheStartButtonHidesBelowTwoPlayers()
	{
		// The start button is reached by the name path PlayersSelection/StartGameButton/Button. It
		// is moved by a 0.2 s tween and blocked through its collider.
		GameObject start = Parts.Make("Button", Parts.Make("StartGameButton", Parts.Make("PlayersSelection")), typeof(BoxCollider));
		start.AddComponent<TweenPosition>().duration = 0.2f;
		AudioSource music = Parts.Add<AudioSource>("AmbientMusic");
		// The sounds choice mutes this camera's AudioSource, so the camera needs one.
		Camera camera = Parts.Make("Main Camera", null, typeof(Camera), typeof(AudioListener), typeof(AudioSource)).GetComponent<Camera>();
		GameObject options = Parts.Make("Options");
		options.SetActive(false);
		SetConfigPlayerMode[] modes = new SetConfigPlayerMode[4];
		for (int i = 0; i < 4; i++) {
			modes[i] = Parts.Add<SetConfigPlayerMode>("Team" + i, options);
			// The buttons set teams 1, 2, 3 and 3, the first three to off and the last to AI. Team
			// 0 stays human from ResetConfig.
			modes[i].team = Math.Min(i + 1, 3);
			modes[i].mode = i < 3 ? teamState.teamOff : teamState.teamAI;
		}
		GameObject marker = Parts.Make("Marker", Parts.Make("SpeedBar", options));
		// The marker lives in the speed bar at x = 100, and Fast is at x = 300. Picking Fast is
		// expected to move the marker to local x = 200, under Fast, and to widen it to the
		// slider's size of 80.
		marker.transform.parent.localPosition = new Vector3(100f, 0f, 0f);
		GameObject fast = Parts.Make("Fast", options, typeof(SetConfigGameSpeed), typeof(GameSpeedSlider));
		fast.transform.localPosition = new Vector3(300f, 0f, 0f);
		fast.GetComponent<SetConfigGameSpeed>().speed = 2f;
		GameSpeedSlider slider = fast.GetComponent<GameSpeedSlider>();
		slider.target = marker;
		slider.size = 80f;
		slider.duration = 0.2f;
		SetConfigSuddenDeath sudden = Parts.Add<SetConfigSuddenDeath>("SuddenDeath", options);
		sudden.suddenDeath = true;
		SetConfigUseSounds sounds = Parts.Add<SetConfigUseSounds>("SoundsOff", options);
		sounds.mainCamera = camera;
		// A click on each of these sends OnClick to its object. fast.transform stands for the
		// object with the speed setter and slider.
		Component[] choices = { fast.transform, sudden, sounds, Parts.Add<SetConfigAllowPowerups>("PowerupsOff", options), Parts.Add<SetConfigUseMusic>("MusicOff", options) };
		options.SetActive(true);

		Parts.Click(modes[0]);
		Parts.Click(modes[1]);
		Parts.Run(0.3f);
		// After two clicks teams 1 and 2 are off, leaving teams 0 and 3 as two players, so the
		// start button stays.
		Assert.True(start.collider.enabled);
		Assert.Equal(Vector3.zero, start.transform.localPosition);
		Parts.Click(modes[2]);
		Parts.Run(0.3f);
		Assert.False(start.collider.enabled);
		// With team 3 also off only one player remains, so the button drops 800 below and its
		// collider is off.
		Assert.Equal(new Vector3(0f, -800f, 0f), start.transform.localPosition);
		Parts.Click(modes[3]);
		foreach (Component choice in choices) Parts.Click(choice);
		Parts.Run(0.3f);
		// Team 3 as AI makes two players again, and the button returns.
		Assert.True(start.collider.enabled);
		Assert.Equal(Vector3.zero, start.transform.localPosition);
		Assert.Equal(new Vector3(200f, 0f, 0f), marker.transform.localPosition);
		Assert.Equal(80f, marker.transform.localScale.x);
		// A game speed of 2 shows at once as Time.timeScale.
		Assert.Equal(2f, Time.timeScale);
		Assert.True(music.mute && camera.audio.mute);
		Assert.Equal(new[] { teamState.teamHuman, teamState.teamOff, teamState.teamOff, teamState.teamAI }, StartupConfig.playerMode);
		Assert.False(StartupConfig.bAllowPowerups || StartupConfig.bUseMusic || StartupConfig.bUseSounds);
		// The sudden death choice is stored as bUseFastMode.
		Assert.True(StartupConfig.bUseFastMode);
		Assert.Equal(2f, StartupConfig.gameSpeed);
	}
}
