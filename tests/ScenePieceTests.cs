// A board field with pawns on it, the screen layout widgets and the moving decorations,
// each on the few objects its scripts use.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a fresh instance for each test and calls Dispose after it, so every test starts
/// from a cleared engine and its error log is checked once the test ends.
/// </summary>
public class ScenePieceTests : IDisposable
{
	/// <summary>
	/// Collects any error text logged during the test; Dispose requires it to be empty, so a logged
	/// error fails the test even when every assertion passed.
	/// </summary>
	readonly System.IO.StringWriter errors = Parts.CatchErrors();

	/// <summary>
	/// Seeding Unity's random generator with 7 keeps the random spinner and orbitor repeatable from
	/// run to run.
	/// </summary>
	public ScenePieceTests() { Engine.Clear(); UnityEngine.Random.InitState(7); }

	public void Dispose()
	{
		// The engine is cleared before the error check, so errors logged while tearing down the
		// scene are caught too.
		Engine.Clear();
		Assert.Equal("", errors.ToString());
	}

	// A pawn as the board sees it: its container, its animations and a collider on a child.
	static pionekContainer Pawn(string name, GameObject pionki, Vector3 position)
	{
		GameObject pawn = Parts.Make(name, pionki, typeof(Animation));
		pawn.transform.position = position;
		// The BoxCollider sits on a child, which is why the test looks it up with
		// GetComponentInChildren before passing it to the trigger messages.
		Parts.Make("collider", pawn, typeof(BoxCollider));
		pionekContainer pc = pawn.AddComponent<pionekContainer>();
		pc.pionek_team = teamName.greenTeam;
		pc.topViewMesh = Parts.Make("topview_mesh", pawn);
		return pc;
	}

	[Fact]
	public void BoardField_SoundsWhenHit_SpreadsTwoPawnsToCorners_CentresOne_AndSpringsBackWhenLeft()
	{
		// The template holder is made inactive, so field_drager below it stays inactive in the
		// hierarchy and serves only as the field's dragerPref.
		GameObject prefabs = Parts.Make("Assets");
		prefabs.SetActive(false);
		GameObject drager = Parts.Make("field_drager", prefabs, typeof(Animation), typeof(pionek_drager));
		GameObject pionki = Parts.Make("pionki");
		Vector3 centre = new Vector3(1f, 0f, 2f);
		GameObject fieldObj = Parts.Make("field", null, typeof(AudioSource), typeof(Rigidbody));
		fieldObj.transform.position = centre;
		board_field field = fieldObj.AddComponent<board_field>();
		// With two slots the field has room for both pawns, a and b.
		field.sloty = new GameObject[2];
		field.fieldID[0] = 7;
		field.dragerPref = drager;
		pionekContainer a = Pawn("a", pionki, centre), b = Pawn("b", pionki, centre);
		// One frame with no pawn inside gives the baseline: the field's sound is not playing.
		Engine.RunFrame(0.05f);
		Assert.False(fieldObj.audio.isPlaying);

		// Each pawn is registered with ocupySlotPC before its trigger message. RequireReceiver
		// makes the send fail if no script on the field handles OnTriggerEnter.
		foreach (pionekContainer pc in new[] { a, b }) {
			field.ocupySlotPC(pc);
			fieldObj.SendMessage("OnTriggerEnter", pc.GetComponentInChildren<BoxCollider>(), SendMessageOptions.RequireReceiver);
		}
		Assert.True(fieldObj.audio.isPlaying);
		// After a second, each pawn has moved from the shared centre to its own slot, in the order
		// the pawns were registered.
		Parts.Run(1f);
		Assert.Equal(field.GetSlotPos(0), a.transform.position);
		Assert.Equal(field.GetSlotPos(1), b.transform.position);

		// Once b leaves, the single remaining pawn is brought back to the field's centre. No force
		// is applied while a pawn is still inside.
		fieldObj.SendMessage("OnTriggerExit", b.GetComponentInChildren<BoxCollider>(), SendMessageOptions.RequireReceiver);
		Parts.Run(1f);
		Assert.Equal(centre, a.transform.position);
		Assert.Equal(Vector3.zero, fieldObj.rigidbody.force);
		// When the last pawn leaves, the rigidbody is pushed straight up by springForce and the
		// field's trigger team falls back to noTeam.
		fieldObj.SendMessage("OnTriggerExit", a.GetComponentInChildren<BoxCollider>(), SendMessageOptions.RequireReceiver);
		Assert.Equal(new Vector3(0f, field.springForce, 0f), fieldObj.rigidbody.force);
		Assert.Equal(teamName.noTeam, field.trigTeam);
	}

	[Fact]
	public void ScreenLayout_WidgetsFitTheScreenAndItsEdges()
	{
		Camera camera = Parts.Add<Camera>("Main Camera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		GameObject ui = Parts.Make("UI Root");
		// The UI stays inactive while it is being configured and is switched on just before the
		// single frame runs.
		ui.SetActive(false);
		UIRoot root = ui.AddComponent<UIRoot>();
		root.manualHeight = 1080;
		// The UI counts 1080 units up the 720-pixel screen: 1920 by 1080, from -960 to 960 across.
		Vector3 anchor = new Vector3(30f, 10f, 0f);
		Func<ClampMode, Vector3, Transform> box = (mode, point) => {
			FloatingBoxComponent floating = Parts.Add<FloatingBoxComponent>("Box" + mode, ui);
			floating.transform.localScale = new Vector3(100f, 50f, 1f);
			floating.anchorPoint = point;
			floating.clampMode = mode;
			floating.gameCamera = camera;
			floating.uiRoot = root;
			return floating.transform;
		};
		// The free box's anchor lies straight ahead of the camera and lands at the UI origin. The
		// anchor shared by the other two lies off screen to the upper right.
		Transform free = box(ClampMode.CM_None, new Vector3(0f, 0f, 10f)), clamped = box(ClampMode.CM_Clamp, anchor), edge = box(ClampMode.CM_AttachToEdge, anchor);
		GameObject background = Parts.Make("Background", ui);
		background.transform.localScale = new Vector3(2f, 1f, 1f);
		background.AddComponent<ProportionalStretchToFit>().root = root;
		UIPanel panel = Parts.Make("Panel", ui, typeof(UIPanel)).GetComponent<UIPanel>();
		panel.gameObject.AddComponent<StretchClippingRectToSize>().source = background;
		GameObject half = Parts.Make("Half", ui);
		half.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		keep_pixel_offset corner = Parts.Add<keep_pixel_offset>("Corner", half);
		corner.offset_x = 64f;
		corner.offset_y = 36f;
		corner.scaleFrom = half.transform;
		ui.SetActive(true);
		Engine.RunFrame(0.05f);

		Assert.Equal(Vector3.zero, free.localPosition);
		// Each widget's half-size is kept inside the 1920 by 1080 screen: a 100 by 50 box stops at
		// 960 − 50 = 910 across and 540 − 25 = 515 up.
		Assert.Equal(new Vector3(910f, 515f, 0f), clamped.localPosition);
		Vector3 view = camera.WorldToViewportPoint(anchor);
		// The edge-attached box reaches the right edge at 910. Its y is set so that y/x matches
		// the anchor's own direction from the screen centre in UI units, checked to four places.
		Assert.Equal(910f, edge.localPosition.x);
		Assert.Equal((view.y - 0.5f) * 1080f / ((view.x - 0.5f) * 1920f), edge.localPosition.y / 910f, 4);
		// The background keeps its 2:1 ratio. The full 1920 width leaves 1920 / 2 = 960 of height,
		// which fits under 1080. The panel's clip rectangle copies that size.
		Assert.Equal(new Vector3(1920f, 960f, 1f), background.transform.localScale);
		Assert.Equal(new Vector4(0f, 0f, 1920f, 960f), panel.clipRange);
		Assert.Equal(0.1f, corner.transform.localPosition.x, 5);
		Assert.Equal(0.1f, corner.transform.localPosition.y, 5);
	}

	[Fact]
	public void Decorations_MoveFadeAndDieAsSet()
	{
		Camera camera = Parts.Add<Camera>("Main Camera");
		camera.transform.rotation = Quaternion.Euler(30f, 45f, 0f);
		GameObject scene = Parts.Make("Decorations");
		scene.SetActive(false);
		FloatingObject floating = Parts.Add<FloatingObject>("Floating", scene);
		floating.offset = new Vector2(0f, 2f);
		// A y speed of π/1.5 gives a 3-second period, a quarter of which is 0.75 s.
		floating.speed = new Vector2(0f, Mathf.PI / 1.5f);
		Transform spinner = Parts.Add<random_rotator>("Spinner", scene).transform;
		Transform orbitor = Parts.Add<random_orbitor>("Orbitor", scene).transform;
		orbitor.position = new Vector3(10f, 1f, 0f);
		Transform facing = Parts.Add<look_at>("Facing", scene).transform;
		GameObject leader = Parts.Make("Leader", scene);
		leader.transform.position = new Vector3(3f, 0f, 4f);
		FollowTransform follower = Parts.Add<FollowTransform>("Follower", scene);
		follower.targetTransform = leader.transform;
		follower.faceForward = true;
		leader.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Material screenMaterial = new Material();
		Renderer screen = Parts.Add<Renderer>("Screen", scene);
		screen.sharedMaterial = screenMaterial;
		screen.gameObject.AddComponent<BrokenScreen>();
		TransformInterpJS mover = Parts.Add<TransformInterpJS>("Mover", scene);
		Light light = Parts.Add<Light>("Light", scene);
		light.gameObject.AddComponent<LightIntensityInterp>().target = light;
		camera.gameObject.AddComponent<OrthoCameraFOVInterp>().target = camera;
		ScaleInterp scaler = Parts.Add<ScaleInterp>("Glow", scene);
		scaler.target = scaler.transform;
		// A pawn-like fader with a renderer and a projector shadow; a bonus and a selector ring.
		FadeComponent fader = Parts.Add<FadeComponent>("Fader", scene);
		Renderer body = Parts.Add<Renderer>("body", fader.gameObject);
		Projector shadow = Parts.Add<Projector>("shadow", fader.gameObject);
		BonusFadeComponent bonus = Parts.Add<BonusFadeComponent>("Bonus", scene);
		Parts.Make("model", bonus.gameObject, typeof(Renderer));
		SelectorFadeComponent selector = Parts.Add<SelectorFadeComponent>("Selector", scene);
		GameObject ring = Parts.Make("ring", selector.gameObject, typeof(Renderer));
		SelectorAnimation pulse = Parts.Add<SelectorAnimation>("Pulse", selector.gameObject);
		pulse.Target = ring;
		pulse.AnimPause = 1f;
		pulse.AnimTimeOffset = 0.5f;
		// The ring's scale grows from 1 toward 1 + MaxScale, which is 1.5.
		pulse.MaxScale = 0.5f;
		pulse.ScaleFactor = 1f;
		selector.target = selector.gameObject;
		selector.selectorAnimator = pulse;
		particles_dieOnEnd sparks = Parts.Add<particles_dieOnEnd>("Sparks", scene);
		sounds_dieOnEnd sound = Parts.Add<sounds_dieOnEnd>("Sound", scene);
		sound.audio.Play();
		scene.SetActive(true);

		// A pause (timeScale 0) at the start holds the floater still.
		Time.timeScale = 0f;
		Parts.Run(0.1f);
		Time.timeScale = 1f;
		Engine.RunFrame(0.05f);
		// Every interpolation lasts 0.2 s, well inside the runs that follow, so their end values
		// can be asserted exactly.
		mover.MoveTo(new Vector3(0f, 2f, 0f), 0.2f);
		mover.RotateTo(Quaternion.Euler(0f, 90f, 0f), 0.2f);
		light.GetComponent<LightIntensityInterp>().Play(1f, 0.25f, 0.2f);
		camera.GetComponent<OrthoCameraFOVInterp>().Play(5f, 8f, 0.2f);
		scaler.Play(Vector3.one, new Vector3(2f, 2f, 2f), 0.2f);
		fader.FadeOut();
		bonus.FadeOut();
		Parts.Run(0.75f);
		// The ring pulses out of a pause begun half-way, fading as it grows; the floater is at its top.
		Assert.True(ring.activeSelf);
		Assert.InRange(ring.transform.localScale.x, 1.1f, 1.5f);
		// Alpha falls as the ring grows: a scale of 1.25 gives 1 − 0.25 / 0.5 = 0.5.
		Assert.Equal(1f - (ring.transform.localScale.x - 1f) / 0.5f, ring.renderer.material.color.a, 4);
		Assert.Equal(2f, floating.transform.localPosition.y, 3);
		selector.FadeOut();
		sparks.PrepareToDie();
		sound.PrepareToDie();
		// This long run lets every interpolation, fade and die-on-end object finish before the
		// final checks.
		Parts.Run(5.25f);

		Assert.NotEqual(Quaternion.identity, spinner.rotation);
		Assert.NotEqual(new Vector3(10f, 1f, 0f), orbitor.position);
		// The orbitor keeps its starting distance of 10 from the point (0, 1, 0) while moving
		// around it.
		Assert.Equal(10f, new Vector3(orbitor.position.x, orbitor.position.y - 1f, orbitor.position.z).magnitude, 4);
		Assert.True(-camera.transform.forward == facing.forward);
		Assert.True(leader.transform.position == follower.transform.position && leader.transform.forward == follower.transform.forward);
		Assert.InRange(screen.material.mainTextureOffset.x, 0.3f, 0.61f);
		Assert.Equal(Vector2.zero, screenMaterial.mainTextureOffset);
		Assert.True(new Vector3(0f, 2f, 0f) == mover.transform.localPosition);
		Assert.Equal(Quaternion.Euler(0f, 90f, 0f), mover.transform.localRotation);
		Assert.Equal(0.25f, light.intensity);
		Assert.Equal(8f, camera.orthographicSize);
		Assert.Equal(new Vector3(2f, 2f, 2f), scaler.transform.localScale);
		Assert.Equal(0f, body.material.color.a);
		Assert.Equal(0f, shadow.orthographicSize);
		// Unity's bool conversion of an object is false once it has been destroyed, so the bonus,
		// sparks and sound objects no longer exist.
		Assert.False(bonus);
		Assert.False(selector.gameObject.activeSelf);
		// The selector is switched off rather than destroyed, and its pulse animation records that
		// its parent was fading out.
		Assert.True(pulse.bIsParentFadingOut);
		Assert.False(sparks);
		Assert.False(sound);
	}
}
