// The engine's part of a scene load, done in code: builds the smallest scene that the game's scripts
// need, wired as the scene file would wire it, under an inactive root that is activated at the end.
// Prefabs stay under an inactive holder outside the scene, as assets do. Missing art is a blank
// placeholder: an object with no mesh, a sound with no clip, a clip with a name and a length.
using System;
using UnityEngine;

/// <summary>
/// Each call to Build makes a new scene root and asset holder and overwrites the static references
/// below. Objects from an earlier call are not destroyed here.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Index t in every per-team loop picks the same team here, in teamNames and in colors. Ring
	/// index 13 * t is that team's field 1.
	/// </summary>
	public static readonly teamName[] teams = { teamName.greenTeam, teamName.yellowTeam, teamName.blueTeam, teamName.redTeam };
	public static readonly string[] teamNames = { "green", "yellow", "blue", "red" };
	/// <summary>
	/// Each team's flash colour is its colour halfway to white, so green (0, 0.7, 0) flashes as
	/// (0.5, 0.85, 0.5).
	/// </summary>
	static readonly Color[] colors = { new Color(0f, 0.7f, 0f, 1f), new Color(1f, 0.85f, 0f, 1f), new Color(0f, 0.4f, 1f, 1f), new Color(0.9f, 0f, 0f, 1f) };

	// What tests reach besides GameObject.Find: pawns team by team (green 0-3, yellow 4-7...), ring
	// fields by ring index, home fields by team and number - 52, and the pieces named below.
	public static gameplay_manager gm;
	public static Camera mainCamera;
	public static InputManager input;
	public static pionekContainer[] pawns;
	public static board_field[] ring;
	public static board_field[][] home;
	public static HUDStatusInfo hud;
	public static EndOfGame endOfGame;
	public static BeginNewGame newGame;
	/// <summary>
	/// assets is the prefab holder, and Build never activates it.
	/// </summary>
	public static GameObject resumeButton, assets;

	/// <summary>
	/// radius places the 52 ring fields. Home fields sit homeStep further in per step, from 1.76
	/// for the first down to 0.56 for the sixth.
	/// </summary>
	const float radius = 2f, homeStep = 0.24f;

	public static gameplay_manager Build()
	{
		// Both roots start inactive, so no component added below runs Awake or OnEnable until the
		// scene root is activated at the end of Build.
		GameObject root = new GameObject("Scene");
		root.SetActive(false);
		assets = new GameObject("Assets");
		assets.SetActive(false);

		// Prefabs.
		GameObject pawnDrager = Drager("pionek_drager"), fieldDrager = Drager("field_drager");
		// The array index is the BType value, so bonuses[b] carries bonus_type b and is named
		// after it.
		GameObject[] bonuses = new GameObject[7];
		for (int b = 0; b < bonuses.Length; b++) {
			GameObject bonus = Obj("bonus_" + (BType)b, assets, Vector3.zero);
			bonus.AddComponent<bonus_effect>().bonus_type = (BType)b;
			bonus.AddComponent<TransformInterpJS>();
			bonus.AddComponent<BonusFadeComponent>().fadeDuration = 0.5f;
			bonuses[b] = bonus;
		}
		GameObject trophy = Obj("trophy", assets, Vector3.zero);
		TrophyObject trophyObject = trophy.AddComponent<TrophyObject>();
		// Both trophy views are children of the trophy, and only the default model starts active.
		trophyObject.defaultTrophy = Obj("model", trophy, Vector3.zero);
		trophyObject.topViewTrophy = Obj("icon", trophy, Vector3.zero);
		trophyObject.topViewTrophy.SetActive(false);
		AnimationClip grow = Clip("trophy_grow", 1f);
		// The grow clip is both added by name and set as the default clip.
		Anim(trophy, grow).clip = grow;

		// The board: the ring, then each team's home fields.
		GameObject fields = Obj("fields", root, Vector3.zero);
		fields_manager fm = fields.AddComponent<fields_manager>();
		ring = new board_field[52];
		// Eight of every thirteen ring fields allow bonuses, 32 in all. The excluded remainders
		// are 0, 6, 9, 11 and 12, which in the count of the team whose quarter it is are fields 1,
		// 7, 10, 51 and 0.
		for (int i = 0; i < 52; i++) {
			// Ring field i sits at point i of 52 and is named with two digits, e.g. field_07.
			board_field f = ring[i] = Field(fields, "field_" + i.ToString("00"), OnCircle(radius, i), fieldDrager);
			for (int t = 0; t < 4; t++) {
				// Adding 52 keeps the remainder non-negative, since i - 13 * t can reach -39. For
				// yellow (t = 1), ring 13 gives 1, ring 12 gives 52 (stored as 0), and ring 11
				// gives 51, its exit point.
				int n = (i - 13 * t + 52) % 52 + 1;
				f.fieldID[t] = n == 52 ? 0 : n;
				if (n == 51)
					f.teamExitPoint = teams[t];
				// Field 10 in a team's count, ring 13 * t + 9, is that team's shortcut and leads
				// to its field 20. teams[t] is cast through int into the teamMix flags.
				if (n == 10) {
					f.shortcutForTeams |= (teamMix)(int)teams[t];
					f.nextShortcutField[t] = 20;
				}
			}
			// Never a start, shortcut, exit or pre-start field; more bonus fields than pawns and
			// bonuses together, so spawnBonusNo always finds a free one.
			f.canHaveBonuses = Array.IndexOf(new[] { 1, 2, 3, 4, 5, 7, 8, 10 }, i % 13) >= 0;
		}
		home = new board_field[4][];
		for (int t = 0; t < 4; t++) {
			home[t] = new board_field[6];
			for (int k = 0; k < 6; k++) {
				// Home lanes run inward along the angle of the team's exit field: index 13 * t +
				// 50 is ring 50 for green, and red's 89 lands on the same angle as ring 37.
				board_field f = home[t][k] = Field(fields, "home_" + teamNames[t] + "_" + (52 + k), OnCircle(radius - homeStep * (k + 1), 13 * t + 50), fieldDrager);
				// Only the owning team's fieldID entry is set, to 52 through 57, and isEndingField
				// marks just the sixth field, 57.
				f.fieldID[t] = 52 + k;
				f.isEndingField = k == 5;
			}
		}
		// The table holds 76 objects: ring fields at 0 to 51, then six home fields per team in
		// team order. Entry 60 is team (60 - 52) / 6 = 1, yellow, and field (60 - 52) % 6 = 2,
		// home_yellow_54.
		fm.fieldsTable = new GameObject[52 + 24];
		for (int i = 0; i < fm.fieldsTable.Length; i++)
			fm.fieldsTable[i] = (i < 52 ? ring[i] : home[(i - 52) / 6][(i - 52) % 6]).gameObject;
		fm.pdprefab = pawnDrager;
		fm.bonuses_prefabs = bonuses;
		fm.telepPref = Effect("teleport");

		// Pawns.
		GameObject pionki = Obj("pionki", root, Vector3.zero);
		pionki_manager pm = pionki.AddComponent<pionki_manager>();
		pm.pionkiInitTab = new GameObject[16];
		pawns = new pionekContainer[16];
		AnimationClip[] pawnClips = {
			Clip("idle_001", 2f), Clip("walk_001", 1f), Clip("run_001", 0.5f), Clip("jump_02", 0.6f), Clip("sad_001", 1f), Clip("happy_001", 1f),
			Clip("beat-up_01", 0.8f), Clip("beat-down_01", 0.8f), Clip("hit-up_001", 0.5f), Clip("hit-down_001", 0.5f),
			Clip("teleport-in_001", 0.5f), Clip("teleport-out_001", 0.5f), Clip("bored_001", 2f), Clip("wave_01", 2f) };
		// Pawn p belongs to team p / 4 and takes status slot p % 4, so pawn 6 is pawn_yellow_2 in
		// slot 2. The same index is used in pionkiInitTab and in pawns.
		for (int p = 0; p < 16; p++) {
			GameObject pawn = pm.pionkiInitTab[p] = Obj("pawn_" + teamNames[p / 4] + "_" + p % 4, pionki, Vector3.zero);
			BoxCollider box = pawn.AddComponent<BoxCollider>();
			// The 0.3 high box is centred at 0.15, so it spans from the pawn's origin up to 0.3.
			box.size = new Vector3(0.15f, 0.3f, 0.15f);
			box.center = new Vector3(0f, 0.15f, 0f);
			// Every pawn's Animation gets all fourteen clips by name, with idle as its default.
			Anim(pawn, pawnClips).clip = pawnClips[0];
			pawn.AddComponent<FadeComponent>().fadeDuration = 0.5f;
			pionekContainer pc = pawns[p] = pawn.AddComponent<pionekContainer>();
			pc.pionek_team = teams[p / 4];
			pc.statusSlotIdx = p % 4;
			pc.defaultMesh = Obj("mesh", pawn, Vector3.zero);
			pc.topViewMesh = Obj("topview_mesh", pawn, Vector3.zero);
			pc.topViewMesh.SetActive(false);
			pc.topViewMeshScaleFactor = 1.5f;
			pc.projectorComponent = Obj("projector", pawn, Vector3.up * 0.5f);
			pc.projectorComponent.AddComponent<Projector>().orthographicSize = 0.15f;
		}

		// Objects found by name.
		GameObject rig = Obj("CameraRig", root, Vector3.zero);
		// At (0, 5, -5) and pitched 45 degrees down, the camera looks along (0, -0.71, 0.71),
		// straight at the board's centre.
		GameObject camera = Obj("Main Camera", rig, new Vector3(0f, 5f, -5f));
		camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		mainCamera = camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<CameraPostRender>();
		SetConfigUseSounds useSounds = camera.AddComponent<SetConfigUseSounds>();
		useSounds.mainCamera = mainCamera;
		useSounds.useSounds = true;
		GameObject music = Obj("AmbientMusic", root, Vector3.zero);
		music.AddComponent<AudioSource>();
		music.AddComponent<SetConfigUseMusic>().useMusic = true;
		input = Obj("campos", root, Vector3.zero).AddComponent<InputManager>();
		input.TapsBroadcaster = new[] { pionki };
		input.mainCamera = mainCamera;
		Obj("Diamond", root, new Vector3(0f, 0.3f, 0f)).AddComponent<BeginPlayMapBulderJS>();

		// The gameplay manager and what it drives.
		GameObject gmObj = Obj("gameplay_manager", root, Vector3.zero);
		gmObj.AddComponent<AudioSource>();
		AnimationClip roll = Clip("roll_anim", 1f);
		// The event sits at the roll clip's last instant, 1 s in. The engine calls AICanMove on
		// the components of gmObj, the object the gameplay_manager is added to next.
		roll.AddEvent(new AnimationEvent { time = 1f, functionName = "AICanMove" });
		// napis_anim and roll_anim are added by name, and no default clip is set.
		Anim(gmObj, Clip("napis_anim", 1f), roll);
		gm = gmObj.AddComponent<gameplay_manager>();
		gm.beginPlayDelay = 3f;
		gm.waitForNextTeamDelay = 0.5f;
		gm.whatToDoReminderDelay = 5f;
		gm.whereToGoReminderDelay = 5f;
		gm.useThrowButton = true;
		gm.pionki = pionki;
		gm.listener = camera.GetComponent<AudioListener>();
		gm.pdragerPrefab = pawnDrager;
		// The teleport prefab is the same object the fields manager holds as telepPref.
		gm.teleportPrefab = fm.telepPref;
		gm.FightEffect = Effect("fight");
		gm.trophyTemplate = trophy;
		gm.victory_sound_player = Effect("snd_victory");
		gm.player_switch_snd = Effect("snd_player_switch");
		gm.pionek_jump_player = Effect("snd_jump");
		gm.attacks_snd = new[] { Effect("snd_attack_0"), Effect("snd_attack_1") };
		gm.punches_snd = new[] { Effect("snd_punch_0"), Effect("snd_punch_1") };
		gm.annus_snd = Effect("snd_annus");
		gm.bonus_snd = Effect("snd_bonus");
		gm.happy_snd = Effect("snd_happy");
		for (int t = 0; t < 4; t++) {
			GameObject holder = Obj("bases_" + teamNames[t], root, Vector3.zero);
			Vector3 centre = OnCircle(radius + 0.7f, 13 * t);
			GameObject[] bases = new GameObject[4];
			for (int k = 0; k < 4; k++) {
				// Each team's four bases form a 0.3 grid centred 2.7 out on the angle of its field
				// 1. Base k is offset by (k % 2) * 0.3 - 0.15 in x and (k / 2) * 0.3 - 0.15 in z,
				// so base 0 is at (-0.15, -0.15) and base 3 at (0.15, 0.15).
				bases[k] = Obj("base_" + k, holder, centre + new Vector3(k % 2 * 0.3f - 0.15f, 0f, k / 2 * 0.3f - 0.15f));
				bases[k].AddComponent<baseField>();
			}
			// Every team starts as human here, with no objects to enable when active.
			gm.players[t] = new playerObj_container { plName = teams[t], plState = teamState.teamHuman, bases = bases, enableOnActive = new GameObject[0],
				plColor = colors[t], plColorFlash = Color.Lerp(colors[t], Color.white, 0.5f) };
		}
		// One material is shared by all four selectors' lines.
		Material line = new Material();
		gm.selectors = new pionki_selection[4];
		for (int i = 0; i < 4; i++) {
			GameObject selector = Obj("selector_" + i, root, Vector3.zero), arrow = Obj("arrow_head_" + i, root, Vector3.zero);
			// Selector and arrow start hidden. Each selector's fade targets the selector itself,
			// and arcId is its index.
			selector.SetActive(false);
			arrow.SetActive(false);
			SelectorFadeComponent fade = selector.AddComponent<SelectorFadeComponent>();
			fade.target = selector;
			fade.fadeDuration = 0.25f;
			gm.selectors[i] = new pionki_selection { selector = selector, selectorChild = Obj("ring", selector, Vector3.zero), fadeComponent = fade, scaleFactor = 1.5f,
				arrowHead = arrow, lineMaterial = line, arcAnimSpeed = 2f, arcAnimWait = 0.5f, arcAnimPlayDelay = 0.1f, arcId = i };
		}

		CameraDirector cd = gm.cameraDirector = rig.AddComponent<CameraDirector>();
		cd.mainCamera = mainCamera;
		cd.fieldsManager = fm;
		cd.gameplayManager = gm;
		// Both change targets are the gameplay manager's object.
		cd.onChangeCameraModeTarget = cd.onChangeViewTarget = gmObj;
		cd.animDuration = 0.5f;
		cd.waitTime = 0.5f;
		cd.defaultCameraAngle = 40f;
		// Free look is clamped to an angle of 10 to 80 and a zoom of 3 to 10, and it starts at
		// zoom 6, inside that range.
		cd.freeLookCameraClampedAngle = new Vector2(10f, 80f);
		cd.freeLookCameraClampedZoom = new Vector2(3f, 10f);
		cd.freeLookCameraInitialZoom = 6f;
		cd.freeLookCameraRotationSmooth = cd.freeLookCameraZoomSmooth = 0.2f;

		// The message slides on the tween child, which starts 1000 to the left. beginOffset is
		// read from that start, so it equals the position Program compares against to spot a new
		// message.
		GameObject hudObj = Obj("HUDStatusInfo", root, Vector3.zero), tween = Obj("tween", hudObj, new Vector3(-1000f, 0f, 0f));
		hud = gm.messageBox = hudObj.AddComponent<HUDStatusInfo>();
		hud.animTime = 0.25f;
		hud.waitTime = 0.5f;
		hud.beginOffset = tween.transform.localPosition;
		hud.endOffset = new Vector3(1000f, 0f, 0f);
		hud.textScale = new Vector2(1f, 1f);
		hud.tweener = tween.AddComponent<TweenPosition>();
		// The tween starts off, so no message moves before the game shows one.
		hud.tweener.enabled = false;
		// The label is a child of the tween, so it moves with it.
		hud.messageBox = Obj("label", tween, Vector3.zero).AddComponent<UILabel>();

		resumeButton = Obj("ResumeButton", root, Vector3.zero);
		resumeButton.AddComponent<BoxCollider>();
		// The resume button's tween starts disabled, and BeginNewGame and EndOfGame both get this
		// same button.
		resumeButton.AddComponent<TweenPosition>().enabled = false;
		UILabel resumeLabel = Obj("label", resumeButton, Vector3.zero).AddComponent<UILabel>();
		resumeLabel.text = "Resume";
		GameObject newGameObj = Obj("NewGameButton", root, Vector3.zero);
		newGameObj.AddComponent<BoxCollider>();
		newGame = newGameObj.AddComponent<BeginNewGame>();
		newGame.resumeButton = resumeButton;
		newGame.resumeLabel = resumeLabel;
		endOfGame = gm.endOfGameComponent = Obj("EndOfGame", root, Vector3.zero).AddComponent<EndOfGame>();
		endOfGame.resumeButton = resumeButton;
		endOfGame.rankActivators = new PlayerRankActivator[4];
		for (int t = 0; t < 4; t++) {
			GameObject rank = Obj("rank_" + teamNames[t], endOfGame.gameObject, Vector3.zero);
			PlayerRankActivator ra = endOfGame.rankActivators[t] = rank.AddComponent<PlayerRankActivator>();
			UILabel status = rank.AddComponent<UILabel>();
			status.text = teamNames[t];
			ra.status = status;
			// Each team's rank has four place objects, 1st to 4th, all hidden at first. The status
			// label on the activator's own object holds the team name.
			ra.ranks = new GameObject[4];
			for (int r = 0; r < 4; r++) {
				ra.ranks[r] = Obj(new[] { "1st", "2nd", "3rd", "4th" }[r], rank, Vector3.zero);
				ra.ranks[r].SetActive(false);
			}
		}

		// Activating the root wakes the scene's components only after every reference above is
		// set.
		root.SetActive(true);
		// The returned manager is also kept in gm.
		return gm;
	}

	/// <summary>
	/// A blank clip: its length is given by one key at its end, on a child path that no object has,
	/// so playing it moves nothing.
	/// </summary>
	public static AnimationClip Clip(string name, float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		// The single key at time length makes the clip that long, e.g. 0.5 s for run_001.
		clip.SetCurve("placeholder", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(length, 0f)));
		return clip;
	}

	static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		// Clips are registered under their own names, so a clip plays by the name given to Clip.
		foreach (AnimationClip clip in clips)
			animation.AddClip(clip, clip.name);
		return animation;
	}

	// A new object placed under parent; made before its components, so none wakes before the
	// scene (or asset holder) is activated.
	static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		// Position is set after parenting, so it is relative to the parent: the camera's (0, 5,
		// -5) is measured from the rig.
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject Drager(string name)
	{
		// Pawn and field dragers are built alike and differ only in name.
		GameObject drager = Obj(name, assets, Vector3.zero);
		drager.AddComponent<pionek_drager>();
		drager.AddComponent<Animation>();
		return drager;
	}

	// A sound or effect prefab with no clip: it dies as soon as it is spawned.
	static GameObject Effect(string name)
	{
		GameObject effect = Obj(name, assets, Vector3.zero);
		effect.AddComponent<sounds_dieOnEnd>();
		return effect;
	}

	static board_field Field(GameObject parent, string name, Vector3 position, GameObject drager)
	{
		GameObject go = Obj(name, parent, position);
		go.AddComponent<AudioSource>();
		board_field f = go.AddComponent<board_field>();
		// Each field has two slots, left empty here, and its own child piece with a Rigidbody.
		f.sloty = new GameObject[2];
		f.dragerPref = drager;
		GameObject piece = Obj("piece", go, Vector3.zero);
		piece.AddComponent<Rigidbody>();
		piece.AddComponent<BeginPlayMapBulderJS>();
		return f;
	}

	// Point `index` of 52 around a circle of radius r on the board's plane.
	static Vector3 OnCircle(float r, int index)
	{
		// One step is 1/52 of a turn, so the teams' fields 1 are a quarter turn apart: index 0 is
		// (r, 0, 0), 13 is (0, 0, r), 26 is (-r, 0, 0) and 39 is (0, 0, -r). Indices past 51 wrap
		// onto the same angles.
		double a = index * 2.0 * Math.PI / 52.0;
		return new Vector3((float)(r * Math.Cos(a)), 0f, (float)(r * Math.Sin(a)));
	}
}
