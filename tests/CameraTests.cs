// Camera modes, the view following the team, free look, and the camera helpers.
// The first three play on the scene of the start, with its camera rig made whole.
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CameraTests : IDisposable
{
	/// <summary>
	/// Parts.CatchErrors points Console.Error at this writer, so anything the engine logs as an
	/// error during the test lands here, including a script exception it logs and goes past.
	/// Dispose then fails the test on any such text, even when every assertion passed.
	/// </summary>
	readonly System.IO.StringWriter errors = Parts.CatchErrors();

	/// <summary>
	/// Each test starts from an empty engine and the default static StartupConfig, because the
	/// choices are static and would otherwise carry over between tests. Seeding Random with 3 makes
	/// the throw button's and the AI's draws repeat from run to run.
	/// </summary>
	public CameraTests()
	{
		Engine.Clear();
		Parts.ResetConfig();
		UnityEngine.Random.InitState(3);
	}

	/// <summary>
	/// The engine and config are reset again before the error check, so a failing check still
	/// leaves a clean state for the next test class.
	/// </summary>
	public void Dispose()
	{
		Engine.Clear();
		Parts.ResetConfig();
		Assert.Equal("", errors.ToString());
	}

	/// <summary>
	/// These values are handed to the director in Rig as its default and free-look glow scales, and
	/// the mode assertions compare the glow's localScale against them, so both places must change
	/// together.
	/// </summary>
	static readonly Vector3 glowScale = Vector3.one, freeLookGlow = new Vector3(2f, 2f, 2f);
	/// <summary>
	/// The HUD's starting rotation. Every mode but side switch is expected to leave the HUD at
	/// exactly this rotation.
	/// </summary>
	static readonly Quaternion hudDefault = Quaternion.Euler(0f, 30f, 0f);

	// The scene's rig (a pivot holding the camera) has a bare director: it is remade with the parts a
	// scene wires to it: the pivot turns, the camera moves and reprojects, a light, a glow, an upright
	// HUD and each team's status panel follow.
	static CameraDirector Rig()
	{
		gameplay_manager gm = Scene.Build();
		Camera camera = Scene.mainCamera;
		GameObject rig = camera.transform.parent.gameObject, root = rig.transform.parent.gameObject, cam = camera.gameObject;
		// The rig stays inactive until every field below is set and is activated again at the end.
		// The director and interpolators added meanwhile should not start on half-wired
		// references.
		rig.SetActive(false);
		// DestroyImmediate removes the scene's bare director at once, not at the end of the frame.
		// Otherwise the rig would briefly hold two CameraDirector components.
		Object.DestroyImmediate(gm.cameraDirector);
		// This starting pose (pitch 45, camera 7 back) differs from every mode's target, so the
		// assertions can only pass if the director really moved the rig and camera.
		rig.transform.localRotation = Quaternion.Euler(45f, 0f, 0f);
		camera.transform.localRotation = Quaternion.identity;
		camera.transform.localPosition = new Vector3(0f, 0f, -7f);
		CameraDirector cd = gm.cameraDirector = rig.AddComponent<CameraDirector>();
		cd.rotators = new[] { rig.AddComponent<TransformInterpJS>() };
		cd.cameraInterp = cam.AddComponent<TransformInterpJS>();
		(cd.projectionInterp = cam.AddComponent<InterpCameraMatrix>()).target = camera;
		OrthoCameraFOVInterp size = cam.AddComponent<OrthoCameraFOVInterp>();
		cd.orthoCameraFOVInterp = size;
		size.target = cd.mainCamera = camera;
		LightIntensityInterp light = Parts.Add<LightIntensityInterp>("Light", root);
		cd.globalLight = light.target = light.gameObject.AddComponent<Light>();
		cd.globalLightInterp = light;
		ScaleInterp glow = Parts.Add<ScaleInterp>("Glow", root);
		glow.target = glow.transform;
		cd.globalGlow = glow.gameObject;
		cd.globalGlowInterp = glow;
		cd.inverseRotators = new[] { Parts.Add<TransformInterpJS>("HUD", root) };
		cd.inverseRotators[0].transform.localRotation = hudDefault;
		// There are four status panels, at x = 0, 100, 200 and 300. Each panel's offsets array is
		// indexed by (int)CameraMode. For example, a panel at x = 200 in a mode with value 1 is
		// expected at (200, 100, 0) unless its team is the viewed one.
		cd.translations = new TranslationData[4];
		for (int t = 0; t < 4; t++) {
			TransformInterpJS panel = Parts.Add<TransformInterpJS>("status_" + Scene.teamNames[t], root);
			panel.transform.localPosition = new Vector3(100f * t, 0f, 0f);
			cd.translations[t] = new TranslationData { target = panel, team = Scene.teams[t], offsets = new[] { Vector3.up * 50f, Vector3.up * 100f, Vector3.up * 150f, Vector3.up * 200f } };
		}
		cd.fieldsManager = GameObject.Find("fields").GetComponent<fields_manager>();
		cd.gameplayManager = gm;
		cd.onChangeCameraModeTarget = cd.onChangeViewTarget = gm.gameObject;
		// The camera animation and the wait both last 0.5 s. The view test sees gpWaitForCamera
		// still in place 0.4 s after it begins and gone 0.65 s after, which brackets this value.
		cd.animDuration = cd.waitTime = 0.5f;
		cd.afterZoomDelay = 0.3f;
		cd.defaultCameraAngle = 40f;
		cd.defaultCameraOffset = new Vector3(1f, 0.5f, -8f);
		cd.defaultGlowScale = glowScale;
		// The modes table expects 0.6 in top view and 0.9 in player and side switch, so the two
		// components map to those modes.
		cd.defaultLightIntensity = new Vector2(0.6f, 0.9f);
		// Player switch is expected at size 3 and side switch at 3.5. Top view instead uses
		// topViewCameraFOV (4), and free look keeps size 3 while it is perspective.
		cd.orthoCameraFOV = new Vector2(3f, 3.5f);
		cd.defaultTopViewCameraAngle = new Vector3(90f, 0f, 0f);
		// The table expects the camera at (0.4, 0, -9) in top view and, with the default offset
		// (1, 0.5, -8), at (0, 0.5, -8) in player switch and (1, 0, -8) in side switch. Each mode
		// therefore keeps only part of its offset.
		cd.defaultTopViewCameraOffset = new Vector3(0.4f, 0.3f, -9f);
		cd.topViewCameraFOV = 4f;
		cd.freeLookCameraGlowScale = freeLookGlow;
		// In the free-look test the light reads 0.2 at pitch 10, 0.4 at pitch 30 and 1 at pitch
		// 80. Those readings follow from these three values.
		cd.freeLookCameraLightIntensity = new Vector3(0.2f, 0.5f, 1f);
		cd.freeLookCameraClampedAngle = new Vector2(10f, 80f);
		// The zoom is clamped between 3 and 10. A pinch that would take the camera to 15 away
		// stops it at -10 on z, and the initial zoom 6 puts it at z = -6.
		cd.freeLookCameraClampedZoom = new Vector2(3f, 10f);
		cd.freeLookCameraInitialZoom = 6f;
		cd.freeLookCameraRotationSmooth = cd.freeLookCameraZoomSmooth = 0.2f;
		// Each pinch unit moves the camera 0.1. For example, a pinch of 10 moves it from -6 to -5,
		// and a pinch of 50 moves it from -10 to -5.
		cd.freeLookCameraZoomSensitivity = 0.1f;
		// A drag moves pitch by 0.2 per vertical pixel and yaw by 0.3 per horizontal pixel. A drag
		// of (100, -100) gives pitch +20 and yaw +30, taking (10, 315) to (30, 345).
		cd.freeLookCameraRotationSensitivity = new Vector2(0.2f, 0.3f);
		rig.SetActive(true);
		// One frame after activation lets the new director initialise before the caller inspects
		// or drives it.
		Engine.RunFrame(0.05f);
		return cd;
	}

	/// <summary>
	/// Positions are compared within a distance of 0.001, because they come from eased
	/// interpolation and are not bit-exact.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 1e-3f; }

	// Each team's status panel stands where it was for the viewed team and is pushed by the mode's
	// offset for the others.
	static void AssertPanels(CameraDirector cd, teamName viewed, CameraMode mode)
	{
		// A panel's base x is 100 times its team's index in Scene.teams, matching where Rig placed
		// it.
		foreach (TranslationData d in cd.translations)
			Assert.True(Near(d.target.transform.localPosition, new Vector3(100f * Array.IndexOf(Scene.teams, d.team), 0f, 0f) + (d.team == viewed ? Vector3.zero : d.offsets[(int)mode])));
	}

	static void AssertProjection(Camera camera, bool ortho, float size)
	{
		Assert.Equal(ortho, camera.orthographic);
		Assert.Equal(size, camera.orthographicSize, 4);
		// In perspective, m11 is 1/tan(fov/2), so 1/tan(π/6) ≈ 1.732 means a 60-degree vertical
		// field of view. In orthographic mode m11 is 1/size, for example 1/3.5 ≈ 0.2857.
		// orthographicSize is checked in both cases.
		Assert.Equal(ortho ? 1f / size : 1f / Mathf.Tan(Mathf.PI / 6f), camera.projectionMatrix.m11, 4);
	}

	[Fact]
	public void CameraModes_ModeButtonsSwitchThePoseProjectionLightGlowAndTopViewIcons()
	{
		CameraDirector cd = Rig();
		gameplay_manager gm = Scene.gm;
		// With team 0 off, yellow is the first active team.
		StartupConfig.playerMode[0] = teamState.teamOff;
		// Every roll may leave a base, so the throw button always rings a pawn, and selectors[0]
		// can be checked in top view.
		StartupConfig.leaveBaseAt = new[] { true, true, true, true, true, true };
		// The mode buttons: a shuffled group that each button tells when clicked.
		CameraModeButtonsShuffle group = Parts.Add<CameraModeButtonsShuffle>("CameraModeButtons");
		group.autoHideDelay = 5f;
		group.initialDepth = 10;
		group.buttons = new ButtonData[4];
		ChangeCameraModeButton[] buttons = new ChangeCameraModeButton[4];
		for (int m = 0; m < 4; m++) {
			buttons[m] = Parts.Add<ChangeCameraModeButton>("Mode" + m, group.gameObject);
			buttons[m].mode = (CameraMode)m;
			buttons[m].targetButton = group.gameObject;
			// Each button slides from zero to 60·m up. The tween is disabled so it plays only when
			// the loop below calls Play.
			Parts.Slide(buttons[m].gameObject, Vector3.zero, new Vector3(0f, 60f * m, 0f), 0.2f).enabled = false;
			group.buttons[m] = new ButtonData { button = buttons[m].gameObject.AddComponent<UIWidget>(), mode = (CameraMode)m };
		}
		Parts.Click(Scene.newGame);
		Parts.Run(4f);
		Assert.Equal(teamName.yellowTeam, gm.activeTeam);
		gm.throwButtonAction(); // rings round the pawns that may leave their bases
		Parts.Run(0.5f);
		Assert.True(gm.selectors[0].bIsActive);
		// A trophy is added so that each mode can check the swap between the trophy's top-view and
		// default objects.
		TrophyObject trophy = ((GameObject)Object.Instantiate(gm.trophyTemplate)).GetComponent<TrophyObject>();
		gm.AddTrophy(trophy);

		Transform rig = cd.transform, camera = Scene.mainCamera.transform, hud = cd.inverseRotators[0].transform;
		Quaternion yellow = CameraDirector.GetCameraAngle(teamName.yellowTeam), pitch = Quaternion.Euler(40f, 0f, 0f), bank = CameraDirector.GetCameraBank(teamName.yellowTeam);
		// Each row gives the expected pose per mode. In side switch the pivot is also banked, and
		// the HUD is counter-rotated by the inverse bank so that it stays upright.
		var modes = new[] {
			new { mode = CameraMode.CM_PlayerSwitch, turn = yellow * pitch, at = new Vector3(0f, 0.5f, -8f), size = 3f, light = 0.9f, upright = hudDefault },
			new { mode = CameraMode.CM_SideSwitch, turn = yellow * pitch * bank, at = new Vector3(1f, 0f, -8f), size = 3.5f, light = 0.9f, upright = Quaternion.Inverse(bank) * hudDefault },
			new { mode = CameraMode.CM_TopView, turn = Quaternion.Euler(90f, 0f, 0f), at = new Vector3(0.4f, 0f, -9f), size = 4f, light = 0.6f, upright = hudDefault },
			new { mode = CameraMode.CM_FreeLook, turn = Quaternion.Euler(10f, 45f, 0f), at = new Vector3(0f, 0f, -6f), size = 3f, light = 0.2f, upright = hudDefault } };
		foreach (var m in modes) {
			// The shown button opens the group (NGUI slides all buttons out); once out, the picked one
			// switches the mode and closes the group, leaving only its own button.
			Parts.Click(buttons[(int)cd.GetCameraMode()]);
			// The tweens are played here by hand. The 0.3 s run is longer than their 0.2 s
			// duration, so all buttons are fully out before the pick.
			foreach (ChangeCameraModeButton b in buttons) {
				b.gameObject.SetActive(true);
				b.GetComponent<TweenPosition>().Play(true);
			}
			Parts.Run(0.3f);
			Parts.Click(buttons[(int)m.mode]);
			// The 5 s run covers the group's 5 s autoHideDelay and the 0.5 s camera animation.
			foreach (ChangeCameraModeButton b in buttons) b.GetComponent<TweenPosition>().Play(false);
			Parts.Run(5f);

			Assert.Equal(m.mode, cd.GetCameraMode());
			for (int i = 0; i < 4; i++) {
				Assert.Equal(i == (int)m.mode, buttons[i].gameObject.activeSelf);
				// The picked button gets initialDepth + 4 and the others keep their order in the
				// remaining depths. For example, picking mode 2 gives depths 10, 11, 14, 12.
				Assert.Equal(i == (int)m.mode ? 14 : i < (int)m.mode ? 10 + i : 9 + i, group.buttons[i].button.depth);
			}
			Assert.True(rig.localRotation == m.turn);
			Assert.True(Near(camera.localPosition, m.at));
			Assert.True(hud.localRotation == m.upright);
			AssertProjection(Scene.mainCamera, m.mode != CameraMode.CM_FreeLook, m.size);
			Assert.Equal(m.light, cd.globalLight.intensity, 3);
			Assert.True(Near(cd.globalGlow.transform.localScale, m.mode == CameraMode.CM_FreeLook ? freeLookGlow : glowScale));
			AssertPanels(cd, teamName.yellowTeam, m.mode);
			bool top = m.mode == CameraMode.CM_TopView;
			// Pawns 4 to 15 belong to the three playing teams. Top view shows their flat mesh and
			// hides the default mesh and the projector.
			for (int p = 4; p < 16; p++) {
				Assert.Equal(!top, Scene.pawns[p].defaultMesh.activeSelf);
				Assert.Equal(top, Scene.pawns[p].topViewMesh.activeSelf);
				Assert.Equal(!top, Scene.pawns[p].projectorComponent.activeSelf);
			}
			Assert.Equal(top ? 1.5f : 1f, gm.selectors[0].selectorChild.transform.localScale.x);
			Assert.Equal(top, trophy.topViewTrophy.activeSelf);
			Assert.Equal(!top, trophy.defaultTrophy.activeSelf);
		}
	}

	[Fact]
	public void CameraView_EachTurnTurnsTheViewPanelsAndBonusesToTheTeam_AndTheTurnWaitsForTheCamera()
	{
		CameraDirector cd = Rig();
		gameplay_manager gm = Scene.gm;
		// The AI waits 4 s before acting, which leaves time to watch the camera settle on green
		// before the turn passes to yellow.
		gm.AI_action_delay = 4f;
		StartupConfig.playerMode = new[] { teamState.teamAI, teamState.teamHuman, teamState.teamOff, teamState.teamOff };
		// Only bonuses that turn to the viewed team are spawned.
		cd.fieldsManager.bonuses_prefabs = new[] { cd.fieldsManager.bonuses_prefabs[(int)BType.btRandom] };
		cd.ChangeCameraMode(CameraMode.CM_PlayerSwitch);
		Parts.Click(Scene.newGame);
		Action<teamName> assertView = team => {
			// The pivot is expected at the team's angle times the 40-degree default pitch.
			Assert.True(cd.transform.localRotation == CameraDirector.GetCameraAngle(team) * Quaternion.Euler(40f, 0f, 0f));
			AssertPanels(cd, team, CameraMode.CM_PlayerSwitch);
			bonusUsage[] bonuses = Array.FindAll(cd.fieldsManager.usedBonuses, b => b != null && b.bonus);
			Assert.NotEmpty(bonuses);
			foreach (bonusUsage b in bonuses)
				Assert.True(b.bonus.transform.rotation == CameraDirector.GetCameraAngle(team) * CameraDirector.QuatY90CW);
		};

		Assert.True(Parts.RunUntil(() => gm.currentState == gameplayState.gpWaitForCamera, 5f));
		Assert.Equal(teamName.greenTeam, gm.activeTeam);
		Parts.Run(0.4f);
		Assert.Equal(gameplayState.gpWaitForCamera, gm.currentState);
		Parts.Run(0.25f);
		Assert.Equal(gameplayState.gpWaitForThrow, gm.currentState);
		Parts.Run(3f);
		assertView(teamName.greenTeam);
		// Green is an AI with a 4 s delay, so up to 30 s is allowed for its move to finish. The
		// following 4 s lets the camera reach yellow.
		Assert.True(Parts.RunUntil(() => gm.activeTeam == teamName.yellowTeam, 30f));
		Parts.Run(4f);
		assertView(teamName.yellowTeam);
	}

	[Fact]
	public void FreeLook_DragTurnsAndPinchZoomsWithinClampsSmoothly_LightFollowsThePitch()
	{
		CameraDirector cd = Rig();
		Transform rig = cd.transform, camera = Scene.mainCamera.transform;
		Parts.Click(Scene.newGame);
		Parts.Run(1f);
		// One second after New Game the rig is at pitch 10, the lower clamp, and the camera is at
		// the initial zoom 6.
		Assert.True(rig.localRotation == Quaternion.Euler(10f, 315f, 0f));
		Assert.True(Near(camera.localPosition, new Vector3(0f, 0f, -6f)));
		// startY chooses the screen half the drag starts on: 100 is the lower half and 600 the
		// upper. RequireReceiver makes a missing handler log an error, which Dispose would catch.
		Action<float, float, float> drag = (startY, dx, dy) => rig.gameObject.SendMessage("OnDrag",
			new DragGesture { StartPosition = new Vector2(640f, startY), DeltaMove = new Vector2(dx, dy) }, SendMessageOptions.RequireReceiver);
		Action<float> pinch = delta => rig.gameObject.SendMessage("OnPinch", new PinchGesture { Delta = delta }, SendMessageOptions.RequireReceiver);

		// 100 pixels right and down on the lower half: pitch up 20 and yaw on 30 degrees, eased in.
		drag(100f, 100f, -100f);
		Engine.RunFrame(0.05f);
		// After one 0.05 s frame the pitch is strictly between 10 and 30, which shows the 0.2
		// smoothing easing the turn in.
		Assert.InRange(rig.localRotation.eulerAngles.x, 10.1f, 29.9f);
		Parts.Run(2f);
		Assert.True(rig.localRotation == Quaternion.Euler(30f, 345f, 0f));
		Assert.Equal(0.4f, cd.globalLight.intensity, 3);
		// On the upper half sideways turns the other way; pitch stops at the clamp.
		drag(600f, 100f, -1000f);
		Parts.Run(2f);
		Assert.True(rig.localRotation == Quaternion.Euler(80f, 315f, 0f));
		Assert.Equal(1f, cd.globalLight.intensity, 3);

		pinch(10f);
		// A pinch of 10 moves the camera from -6 to -5. The rotation is expected to stay at (80,
		// 315) despite the drag sent after the pinch.
		drag(100f, 0f, 100f);
		Parts.Run(2f);
		Assert.True(Near(camera.localPosition, new Vector3(0f, 0f, -5f)));
		Assert.True(rig.localRotation == Quaternion.Euler(80f, 315f, 0f));
		// A pinch of -100 would reach 15 away and is clamped to 10.
		pinch(-100f);
		Parts.Run(2f);
		Assert.True(Near(camera.localPosition, new Vector3(0f, 0f, -10f)));
		// A pause (timeScale 0) holds the view still, and the zoom goes on after it.
		Time.timeScale = 0f;
		pinch(50f);
		Parts.Run(0.5f);
		Assert.True(Near(camera.localPosition, new Vector3(0f, 0f, -10f)) && rig.localRotation == Quaternion.Euler(80f, 315f, 0f));
		Time.timeScale = 1f;
		Parts.Run(2f);
		// The pinch of 50 made during the pause is applied afterwards: -10 plus 5 gives -5.
		Assert.True(Near(camera.localPosition, new Vector3(0f, 0f, -5f)));
	}

	[Fact]
	public void CameraHelpers_ObliqueNearClipsAtThePlane_QueueFpsAndPlatformApplied()
	{
		GameObject floor = Parts.Make("Floor"), root = Parts.Make("Helpers");
		// The root is inactive until all fields are set, so each helper starts with its plane,
		// queue or platforms in place.
		root.SetActive(false);
		Camera camera = Parts.Add<Camera>("Reflection Camera", root);
		camera.transform.position = new Vector3(0f, 5f, -10f);
		camera.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
		// The floor sits at the world origin. The camera is at (0, 5, -10), looking down at 30
		// degrees.
		camera.gameObject.AddComponent<ObliqueNear>().plane = floor.transform;
		Renderer board = Parts.Add<Renderer>("Board", root);
		board.sharedMaterial = new Material();
		board.gameObject.AddComponent<RenderQueueSwitch>().queue = 3000;
		ShowFps fps = Parts.Add<ShowFps>("Fps", root);
		EnableOnPlatform phone = Parts.Add<EnableOnPlatform>("Phone", root), desk = Parts.Add<EnableOnPlatform>("Desk", root);
		phone.platforms = new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android };
		desk.platforms = new[] { RuntimePlatform.WindowsPlayer };
		root.SetActive(true);
		// The phone object staying active shows that the engine reports iPhone or Android. Desk,
		// listing only Windows, is switched off.
		Assert.True(phone.gameObject.activeSelf && !desk.gameObject.activeSelf);
		Assert.Equal(3000, board.material.renderQueue);
		// Eleven frames of 0.25 s make the display read 1/0.25 = 4 frames per second.
		Parts.Run(2.75f, 0.25f);

		// A point before the camera just under the floor is drawn; just over it, it is cut.
		Func<float, float> depth = y => camera.projectionMatrix.MultiplyPoint(camera.worldToCameraMatrix.MultiplyPoint(new Vector3(0f, y, 0f))).z;
		Assert.InRange(depth(-0.05f), -1f, 1f);
		Assert.True(depth(0.05f) < -1f);
		GameObject display = GameObject.Find("FPS Display");
		Assert.Equal("4.00FPS", display.guiText.text);
		fps.enabled = false;
		// Disabling ShowFps destroys the FPS Display object, and Unity's bool conversion is false
		// for a destroyed object.
		Assert.False(display);
	}
}
