// Playing a game on the scene of the start. Rolls come from a connected DICE+ die (the
// throw button and the AI draw from seeded Random); pawns are put on fields with the bookkeeping
// calls a move makes. Powerups and shortcuts are off, and no roll leaves a base, unless a test says.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : IDisposable
{
	readonly System.IO.StringWriter errors = Parts.CatchErrors();
	/// <summary>
	/// This list holds each HUD message in the order it began to slide in.
	/// </summary>
	readonly List<string> shown = new List<string>();
	/// <summary>
	/// showing records whether the HUD was at its slide-in start on the previous frame, so a
	/// message staying there for several frames is noted only once.
	/// </summary>
	bool showing;
	DicePlus die;

	public PlayTests()
	{
		Engine.Clear();
		Parts.ResetConfig();
		UnityEngine.Random.InitState(1);
		StartupConfig.bAllowPowerups = StartupConfig.bAllowShortcuts = false;
		// All six entries are false, so no roll lets a pawn leave its base.
		StartupConfig.leaveBaseAt = new bool[6];
	}

	public void Dispose()
	{
		Engine.Clear();
		Parts.ResetConfig();
		Assert.Equal("", errors.ToString());
	}

	static gameplay_manager gm { get { return Scene.gm; } }
	static pionekContainer[] pawns { get { return Scene.pawns; } }
	static fields_manager Fm { get { return GameObject.Find("fields").GetComponent<fields_manager>(); } }

	// The scene with teams h (human), a (AI) or - (off), and a die connected.
	void Build(string teams)
	{
		for (int t = 0; t < 4; t++)
			StartupConfig.playerMode[t] = teams[t] == 'h' ? teamState.teamHuman : teams[t] == 'a' ? teamState.teamAI : teamState.teamOff;
		Scene.Build();
		Engine.RunFrame(0.05f);
		// The die is connected only after the first frame of the built scene.
		DicePlusConnector.Instance.Connect(die = new DicePlus());
	}

	// New Game clicked, run to the first team's throw.
	void Start()
	{
		Parts.Click(Scene.newGame);
		Assert.True(Run(() => gm.currentState == gameplayState.gpWaitForThrow, 10f));
	}

	void Begin(string teams) { Build(teams); Start(); }

	// Runs frames, noting each message as the HUD starts to slide it in.
	bool Run(Func<bool> done, float seconds)
	{
		// Frames are 1/30 s. The HUD check runs before done on each frame, so no message is missed
		// in the frame that ends the wait.
		return Parts.RunUntil(() => {
			HUDStatusInfo hud = Scene.hud;
			bool now = hud.tweener.enabled && hud.tweener.transform.localPosition == hud.beginOffset;
			if (now && !showing) shown.Add(hud.messageBox.text);
			showing = now;
			return done();
		}, seconds, 1f / 30f);
	}

	/// <summary>
	/// The board is idle when no pawn has queued movement left.
	/// </summary>
	static bool Idle() { return pawns.All(p => p.CheckDragersQueueState() == dqState.dqsEmpty); }

	// The die is rolled once the active team awaits a throw, and the roll is taken.
	void Throw(int face)
	{
		Assert.True(Run(() => gm.currentState == gameplayState.gpWaitForThrow, 10f));
		die.Roll(face);
		// The roll counts as taken once the state leaves gpWaitForThrow within a second.
		Assert.True(Run(() => gm.currentState != gameplayState.gpWaitForThrow, 1f));
	}

	void Settle() { Assert.True(Run(() => gm.currentState == gameplayState.gpWaitForThrow && Idle(), 30f)); }

	void Roll(int face) { Throw(face); Settle(); }

	// Team's field n: ring fields by the team's count (n below 1 lies before its start), then home.
	static board_field Field(int team, int n) { return n >= 52 ? Scene.home[team][n - 52] : Scene.ring[(n + 103 + 13 * team) % 52]; }

	// Pawn p leaves its base for its team's field n as a move books it (OcupyFieldMinus for n < 0).
	static void Place(int p, int n)
	{
		pionekContainer pc = pawns[p];
		// The base slot is freed first, so the pawn is no longer booked at its base.
		gm.freeBaseWith(pc.gameObject, pc.pionek_team);
		board_field f = Field(p / 4, n);
		pc.onMinusField = n < 0;
		// Taking the slot sets the pawn's field number, which updateField then records. Finally
		// the pawn is put at the field's entry point.
		f.ocupySlotPC(pc);
		pc.updateField(pc.fieldNo);
		pc.transform.position = f.GetEnterPointEx(pc.gameObject);
	}

	static void AssertOn(int p, int n)
	{
		board_field f = Field(p / 4, n);
		Assert.Equal(n, pawns[p].fieldNo);
		Assert.Equal(pionekState.psAtField, pawns[p].GetPawnState());
		Assert.Contains(pawns[p].gameObject, f.sloty);
		// 0.11 allows for the pawn standing in a slot a little off the field's centre.
		Assert.True(Vector3.Distance(f.transform.position, pawns[p].transform.position) < 0.11f);
	}

	// A tap on the screen point of pawn p's middle.
	static void Tap(int p)
	{
		// The tap aims 0.15 above the pawn's origin, at its middle, converted from viewport to
		// pixel coordinates.
		Vector3 v = Scene.mainCamera.WorldToViewportPoint(pawns[p].transform.position + Vector3.up * 0.15f);
		Scene.input.gameObject.SendMessage("OnTap", new TapGesture { Position = new Vector2(v.x * Screen.width, v.y * Screen.height) }, SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// There is one entry per selector, and null where a selector rings no pawn.
	/// </summary>
	static pionekContainer[] Selected() { return gm.selectors.Select(s => s.pionek).ToArray(); }

	// Puts a bonus of type b on field f in place of bonus i, as spawnBonusNo does.
	static void PutBonus(int i, BType b, board_field f)
	{
		fields_manager fm = Fm;
		// The old bonus is removed before its entry is replaced, so no stray bonus stays on the
		// board.
		if (fm.usedBonuses[i] != null) fm.usedBonuses[i].Suicide(false);
		fm.usedBonuses[i] = new bonusUsage(fm.bonuses_prefabs[(int)b], f.gameObject, null, null);
	}

	[Fact]
	public void NewGame_MenuChoicesReachTheGame_PawnsOnBases_BoardRises_ThenBonusesAndTheFirstTurn()
	{
		StartupConfig.bUseSounds = StartupConfig.bUseMusic = false;
		StartupConfig.bAllowPowerups = StartupConfig.bUseFastMode = true;
		StartupConfig.gameSpeed = 2f;
		// The flag for each face from 1 to 6 is copied to the game as allowBaseLeaveAt.
		StartupConfig.leaveBaseAt = new[] { true, false, false, false, false, true };
		Build("-ha-");
		Parts.Click(Scene.newGame);
		Assert.True(gm.allowPowerups && !gm.allowShortcuts && gameplay_manager.bUseFastMode);
		Assert.Equal(2f, Time.timeScale);
		Assert.True(Scene.mainCamera.audio.mute && GameObject.Find("AmbientMusic").audio.mute);
		Assert.Equal(StartupConfig.leaveBaseAt, gm.allowBaseLeaveAt);
		Assert.Equal(new[] { teamState.teamOff, teamState.teamHuman, teamState.teamAI, teamState.teamOff }, gm.players.Select(p => p.plState));
		Assert.True(Scene.resumeButton.collider.enabled);

		// After one frame only teams 1 and 2's pawns (4 to 11) are active on their bases, and the
		// board pieces are still near zero scale as they start to rise.
		Engine.RunFrame(1f / 30f);
		Assert.Equal(teamName.yellowTeam, gm.activeTeam);
		Transform diamond = GameObject.Find("Diamond").transform, piece = Scene.ring[0].GetComponentInChildren<BeginPlayMapBulderJS>().transform;
		Assert.True(diamond.localScale.x < 0.01f && piece.localScale.x < 0.01f);
		for (int p = 0; p < 16; p++) {
			bool on = p >= 4 && p < 12;
			Assert.Equal(on, pawns[p].gameObject.activeSelf);
			Assert.Equal(on ? pionekState.psAtBase : pionekState.psUnused, pawns[p].GetPawnState());
			if (on) Assert.Equal(gm.players[p / 4].bases[p % 4].transform.position, pawns[p].transform.position);
		}
		// After 1.3 s the board is still rising, with no bonuses and the game waiting to begin
		// play.
		Run(() => false, 1.3f);
		Assert.True(Fm.usedBonuses.All(b => b == null));
		Assert.Equal(gameplayState.gpWaitForBeginPlay, gm.currentState);
		Start();
		Assert.Equal(teamName.yellowTeam, gm.activeTeam);
		// Once play begins, every bonus sits in the bonus slot of a field that allows bonuses.
		Assert.True(Fm.usedBonuses.All(b => b != null && b.fld.GetComponent<board_field>().canHaveBonuses && b.fld.GetComponent<board_field>().bonusSlot == b.bonus));
		Assert.True(diamond.localPosition == new Vector3(0f, 0.3f, 0f) && diamond.localScale == Vector3.one && piece.localScale == Vector3.one);
		Assert.Equal(Vector3.zero, Scene.resumeButton.transform.localPosition);
	}

	[Fact]
	public void AiTurn_RollsShowsTheRoll_PrefersAFreeField_WalksThere_AndPassesTheTurnToTheNextView()
	{
		StartupConfig.leaveBaseAt = new[] { true, true, true, true, true, true };
		Begin("aa--");
		// Pawn 0 stands on green's own start field.
		Place(0, 1);
		Assert.True(Run(() => gm.currentState == gameplayState.gpWaitForMove, 3f));
		int roll = gm.currentThrow;
		// Leaving the base would end on its own pawn on field 1, so that pawn moves on instead.
		Assert.True(Run(() => gm.activeTeam == teamName.yellowTeam, 10f));
		Assert.Equal(gameplayState.gpWaitForCamera, gm.currentState);
		Assert.False(gm.cameraDirector.IsReady());
		// The HUD showed exactly one message, the roll.
		Assert.Equal(roll.ToString(), shown.Single());
		AssertOn(0, 1 + roll);
		Assert.True(pawns.Skip(1).Take(3).All(p => p.GetPawnState() == pionekState.psAtBase));
	}

	[Fact]
	public void HumanTapTurn_ThrowButtonRingsTheLegalPawns_DrawsTheirArcs_AndOnlyATapOnOneMovesIt()
	{
		Begin("hh--");
		// Base pawns may not leave at any roll, so only the two placed pawns are ringed after the
		// throw.
		Place(0, 5);
		Place(1, 20);
		gm.throwButtonAction();
		int roll = gm.currentThrow;
		Assert.True(Run(() => gm.currentState == gameplayState.gpWaitForMove, 1f));
		Assert.Equal(new[] { pawns[0], pawns[1], null, null }, Selected());
		for (int i = 0; i < 2; i++)
			Assert.True(gm.selectors[i].bIsActive && gm.selectors[i].selector.activeSelf && gm.selectors[i].selector.transform.parent == pawns[i].transform);
		// After the reminder delay an arrow runs along the arc to the first pawn's target.
		Vector3 target = Field(0, 5 + roll).transform.position;
		// The arrow's target is pawn 0's field plus the roll.
		Assert.True(Run(() => gm.selectors[0].arrowHead.activeSelf && Vector3.Distance(gm.selectors[0].arrowHead.transform.position, target) < 0.1f, 8f));

		// Tapping base pawn 2 selects it, but with no legal move for it the game keeps waiting for
		// a move.
		Tap(2);
		Assert.Same(pawns[2], gm.pm.GetLastSelection());
		Run(() => false, 0.5f);
		Assert.Equal(gameplayState.gpWaitForMove, gm.currentState);
		Tap(1);
		Settle();
		AssertOn(1, 20 + roll);
		AssertOn(0, 5);
		Assert.Equal(pionekState.psAtBase, pawns[2].GetPawnState());
		Assert.False(gm.selectors[0].bIsActive || gm.selectors[1].bIsActive);
	}

	[Fact]
	public void DieTurn_TheDieBlinksTheHumansColour_PromptsARoll_AndItsValidRollIsTheTurns()
	{
		// Green is human, so placing and starting make the die blink green's flash colour once at
		// the centre and play the roll animation.
		Begin("ha--");
		Place(0, 5);
		Assert.Equal(1, die.BlinkCount);
		Assert.Equal(gm.players[0].plColorFlash, die.LastBlinkColor);
		Assert.Equal(DicePlusConnector.LedFace.Center, die.LastBlinkFace);
		Assert.Equal("roll", DicePlusSystemAnimation.Instance.CurrentAnimation);
		// This roll is not taken as the turn's: the game is still waiting for a throw afterwards.
		die.Roll(2, 1);
		Run(() => false, 0.3f);
		Assert.Equal(gameplayState.gpWaitForThrow, gm.currentState);

		// The one legal move is taken without a tap.
		Throw(4);
		Assert.Null(DicePlusSystemAnimation.Instance.CurrentAnimation);
		Assert.True(Run(() => gm.activeTeam == teamName.yellowTeam && gm.currentState == gameplayState.gpWaitForThrow, 10f));
		AssertOn(0, 9);
		Assert.Equal("4", shown[0]);
		Assert.True(Run(() => gm.activeTeam == teamName.greenTeam && gm.currentState == gameplayState.gpWaitForThrow, 20f));
		// The die blinks a second time when the turn comes back to green.
		Assert.Equal(2, die.BlinkCount);
		Assert.Equal("roll", DicePlusSystemAnimation.Instance.CurrentAnimation);
	}

	[Fact]
	public void LeaveBase_OnlyAtAllowedRolls_AndNotOntoAStartFullOfOwnPawns()
	{
		// Only index 5, a six, lets a pawn leave a base.
		StartupConfig.leaveBaseAt = new[] { false, false, false, false, false, true };
		Begin("hh--");
		Place(4, 1);
		Place(5, 1);
		// Green has only base pawns and a 5 does not allow leaving, so the turn passes to yellow.
		Roll(5);
		Assert.Equal(teamName.yellowTeam, gm.activeTeam);
		Assert.True(pawns.Take(4).All(p => p.GetPawnState() == pionekState.psAtBase));
		Throw(6);
		// With yellow's start holding two of its own pawns, no base pawn may enter, so only pawns
		// 4 and 5 are ringed.
		Assert.Equal(new[] { pawns[4], pawns[5], null, null }, Selected());
		Tap(5);
		Settle();
		AssertOn(5, 7);
		// A six rolls again. With only one own pawn left on the start, base pawn 6 may now leave.
		Throw(6);
		Assert.Contains(pawns[6], Selected());
	}

	[Fact]
	public void Capture_TheAttackerTurnsToItsVictim_WhoGoesToAFreeBaseSlotAndTeleportsIn()
	{
		Begin("hh--");
		Place(0, 5);
		// Team 1's field 47 is ring[7], the same field as team 0's field 8, so a 3 from field 5
		// lands on the victim.
		Place(4, 47); // green's field 8
		pionekContainer attacker = pawns[0], victim = pawns[4];
		Transform slot = gm.players[1].bases[0].transform;
		Throw(3);
		Assert.True(Run(() => gm.currentState == gameplayState.gpWaitForEndMove, 1f));
		Assert.Equal(pionekState.psAtBase, victim.GetPawnState());
		Assert.Same(victim.gameObject, slot.GetComponent<baseField>().slotContent);
		// Once stopped by its victim, the attacker only turns towards it.
		float facing = -2f;
		Vector3 last = attacker.transform.position;
		Assert.True(Run(() => {
			Vector3 to = victim.transform.position - attacker.transform.position;
			if (last == attacker.transform.position && to.magnitude < 0.2f) {
				float dot = Vector3.Dot(attacker.transform.forward, to.normalized);
				Assert.True(dot > facing - 0.01f);
				facing = dot;
			}
			last = attacker.transform.position;
			return victim.transform.position == slot.position;
		}, 10f));
		// At the end the attacker faces the victim almost exactly.
		Assert.True(facing > 0.99f);
		Assert.True(victim.animation.IsPlaying("teleport-out_001") && victim.animation.IsPlaying("idle_001"));
		Run(() => false, 0.6f);
		Assert.True(!victim.animation.IsPlaying("teleport-out_001") && victim.animation.IsPlaying("idle_001"));
		Settle();
		AssertOn(0, 8);
		// A captured pawn is expected to have field number 0.
		Assert.Equal(0, victim.fieldNo);
		Assert.DoesNotContain(victim.gameObject, Field(0, 8).sloty);
	}

	[Fact]
	public void Bonuses_SpawnOnBonusFields_ApplyOnLandingWithTheirText_GoAway_RespawnEachRound_AndNotWhenOff()
	{
		StartupConfig.bAllowPowerups = true;
		Build("hh--");
		// A single bonus slot makes the placed bonus the only one on the board.
		Fm.usedBonuses = new bonusUsage[1];
		Start();
		Assert.True(Fm.usedBonuses[0].fld.GetComponent<board_field>().canHaveBonuses);
		// A 3 from field 2 lands on this bonus at 5, which moves the pawn three more, to 8.
		PutBonus(0, BType.btF3, Field(0, 5));
		GameObject bonus = Fm.usedBonuses[0].bonus;
		Place(0, 2);
		Throw(3);
		// The move books the pawn off the field it left at once, though a bonus restarted the walk.
		Assert.True(Run(() => gm.currentState == gameplayState.gpWaitForEndMove, 5f));
		Assert.DoesNotContain(pawns[0].gameObject, Field(0, 2).sloty);
		Settle();
		AssertOn(0, 8);
		Assert.Contains(Language.Get("3_MOVE_UP"), shown);
		Assert.False(bonus || Field(0, 5).bonusSlot);
		Assert.Null(Fm.usedBonuses[0]);
		// Yellow rolls 1 with only base pawns, so the turn returns to green. That starts a new
		// round, and the bonus respawns.
		Roll(1);
		Assert.Equal(teamName.greenTeam, gm.activeTeam);
		Assert.True(Fm.usedBonuses[0].bonus && Fm.usedBonuses[0].fld.GetComponent<board_field>().bonusSlot == Fm.usedBonuses[0].bonus);

		StartupConfig.bAllowPowerups = false;
		// Starting again with powerups off leaves no bonus on any ring field.
		Start();
		Assert.True(Fm.usedBonuses[0] == null && Scene.ring.All(f => !f.bonusSlot));
	}

	[Fact]
	public void Bonuses_AnExtraRollRollsAgain_AndRunningBackStopsAtTheStart()
	{
		StartupConfig.bAllowPowerups = true;
		Build("hh--");
		Fm.usedBonuses = new bonusUsage[2];
		Start();
		PutBonus(0, BType.btExtraRoll, Field(0, 4));
		// A 2 from field 2 lands on the extra roll at 4, and a 4 from there lands on the run-back
		// at 8.
		PutBonus(1, BType.btFullBack, Field(0, 8));
		Place(0, 2);
		Roll(2);
		// The extra roll keeps the turn with green.
		Assert.Equal(teamName.greenTeam, gm.activeTeam);
		AssertOn(0, 4);
		Roll(4); // back twice 4 from 8, but not past field 1
		AssertOn(0, 1);
		Run(() => false, 2f);
		// Each HUD message appears once, in the order roll, bonus text, roll, bonus text.
		Assert.Equal(new[] { "2", Language.Get("BONUS_ROLL"), "4", Language.Get("RUN_BACK") }, shown);
	}

	[Fact]
	public void Bonuses_APawnBackPastItsStartMovesOn_AndFreesItsField()
	{
		Begin("hh--");
		// A negative field lies before green's start. A 3 moves the pawn from −5 to −2.
		Place(0, -5);
		Roll(3);
		AssertOn(0, -2);
		Assert.DoesNotContain(pawns[0].gameObject, Field(0, -5).sloty);
	}

	[Fact]
	public void Shortcut_CarriesAPawnEndingOnItAlongTheChainWhenOn_AndNotWhenOff()
	{
		StartupConfig.bAllowShortcuts = true;
		Begin("hh--");
		Place(0, 7);
		Roll(3);
		// From 7 a 3 ends on field 10, and the shortcut carries the pawn to 20.
		AssertOn(0, 20);
		StartupConfig.bAllowShortcuts = false;
		// A new game resets the board before the same move is tried with shortcuts off.
		Start();
		Place(0, 7);
		Roll(3);
		AssertOn(0, 10);
	}

	[Fact]
	public void Sixes_ASixRollsAgain_AtMostThreeTimesInARow()
	{
		Begin("hh--");
		Place(0, 1);
		for (int i = 0; i < 3; i++) {
			Assert.Equal(teamName.greenTeam, gm.activeTeam);
			// Each six keeps the turn with green, and after the third the turn passes to yellow: 1
			// + 18 = 19.
			Roll(6);
		}
		Assert.Equal(teamName.yellowTeam, gm.activeTeam);
		AssertOn(0, 19);
		Run(() => false, 2f);
		string again = Language.Get("BONUS_ROLL");
		// Each six after the first two is followed by the bonus-roll text. The third six has none,
		// because it ends the run.
		Assert.Equal(new[] { "6", again, "6", again, "6" }, shown);
	}

	[Fact]
	public void Bounce_ARollPastTheEndingFieldWalksBackTheRest()
	{
		Begin("hh--");
		// A 5 from 55 uses 2 to reach the ending field 57 and walks the remaining 3 back, to 54.
		Place(0, 55);
		bool reachedEnd = false;
		Throw(5);
		Assert.True(Run(() => {
			reachedEnd |= pawns[0].transform.position == Field(0, 57).transform.position;
			return gm.currentState == gameplayState.gpWaitForThrow && Idle();
		}, 20f));
		Assert.True(reachedEnd);
		AssertOn(0, 54);
	}

	[Fact]
	public void Finish_APawnOnTheEndingFieldCelebratesFadesAndLeavesATrophy_SuddenDeathEndsTheGame()
	{
		// Fast mode is what the settings store for sudden death, so a single finished pawn ends
		// the game.
		StartupConfig.bUseFastMode = true;
		Begin("hh--");
		Place(0, 54);
		pionekContainer pc = pawns[0];
		Projector shadow = pc.projectorComponent.GetComponent<Projector>();
		GameObject slot = gm.players[0].bases[0];
		bool happy = false, faded = false;
		Throw(3);
		Assert.True(Run(() => {
			happy |= pc.animation.IsPlaying("happy_001");
			// A shadow projector size of 0 shows that the shadow faded out completely.
			faded |= shadow.orthographicSize == 0f;
			return gm.currentState == gameplayState.gpGameOver;
		}, 20f));
		Assert.True(happy && faded);
		Assert.Equal(pionekState.psFinished, pc.GetPawnState());
		Assert.False(pc.gameObject.activeSelf);
		Assert.True(slot.GetComponent<baseField>().isOcupied());
		TrophyObject trophy = slot.transform.parent.GetComponentInChildren<TrophyObject>();
		// The trophy stands 0.01 above the pawn's base slot.
		Assert.Equal(slot.transform.position + new Vector3(0f, 0.01f, 0f), trophy.transform.position);
		Assert.True(Scene.endOfGame.rankActivators[0].ranks[0].activeSelf);
	}

	[Fact]
	public void EndOfGame_WhenNoOtherTeamCanPlay_TheStatsScreenShowsTheRanks_AndTheResumeButtonGoes()
	{
		Begin("hhh-");
		// This leaves one pawn in play per team for teams 0 and 1.
		foreach (int p in new[] { 1, 2, 3, 5, 6, 7 }) {
			pawns[p].SetPawnState(pionekState.psFinished);
			pawns[p].gameObject.SetActive(false);
		}
		Place(0, 56);
		Place(4, 56);
		Roll(1); // green's last pawn finishes first
		Roll(1); // yellow's second
		Throw(1); // blue has no move, and no other team can play
		Assert.True(Run(() => gm.currentState == gameplayState.gpGameOver, 10f));
		Assert.Contains(Language.Get("FINISHED_1ST"), shown);
		Assert.Contains(Language.Get("FINISHED_2ND"), shown);
		PlayerRankActivator[] ranks = Scene.endOfGame.rankActivators;
		for (int t = 0; t < 4; t++) {
			for (int r = 0; r < 4; r++) Assert.Equal(t == r && t < 2, ranks[t].ranks[r].activeSelf);
			// Teams 0 to 2 are playing and their status colour's red is 1. The off team 3 has 0.
			Assert.Equal(t < 3 ? 1f : 0f, ranks[t].status.color.r);
		}
		Assert.False(Scene.resumeButton.collider.enabled);
		Run(() => false, 1.5f);
		// The resume button, with its collider already off, slides out to x = 800.
		Assert.Equal(new Vector3(800f, 0f, 0f), Scene.resumeButton.transform.localPosition);
	}

	[Fact]
	public void Messages_EachShownOnceSlidingInWaitingAndOut_TurnedAndSizedForTheViewAndTeam()
	{
		Build("hh--");
		gm.cameraDirector.ChangeCameraMode(CameraMode.CM_SideSwitch);
		HUDStatusInfo hud = Scene.hud;
		// The message's scale depends on the view and team. It is expected at 500 for the first
		// message and at 50 after the turn passes.
		hud.textScale = new Vector2(2f, 0.5f);
		Transform slide = hud.tweener.transform;
		Start();
		Throw(4);
		Assert.True(Run(() => shown.Count == 1, 1f));
		// A message starts at beginOffset, reaches zero 0.4 s later and waits. After 0.5 s more it
		// is sliding out, and after another 0.3 s the tweener is off and back at beginOffset.
		Assert.Equal(hud.beginOffset, slide.localPosition);
		Assert.True(hud.transform.localRotation == Quaternion.identity);
		Assert.Equal(500f, hud.messageBox.transform.localScale.x);
		Run(() => false, 0.4f);
		Assert.Equal(Vector3.zero, slide.localPosition);
		Run(() => false, 0.5f);
		Assert.InRange(slide.localPosition.x, 1f, 999f);
		Run(() => false, 0.3f);
		Assert.False(hud.tweener.enabled);
		Assert.Equal(hud.beginOffset, slide.localPosition);

		Throw(6);
		Assert.True(Run(() => shown.Count == 3, 5f));
		Assert.Equal(new[] { "4", "6", Language.Get("BONUS_ROLL") }, shown);
		// The expected text comes from Language.Get, so the HUD shows the translated string rather
		// than the key.
		Assert.NotEqual("BONUS_ROLL", shown[2]);
		// In side switch the HUD turns for the second team's view.
		Assert.True(hud.transform.localRotation == CameraDirector.QuatZ90CCW);
		Assert.Equal(50f, hud.messageBox.transform.localScale.x);
		Run(() => false, 2f);
		// Each message is shown once: no further slide-ins happen in the following 2 s.
		Assert.Equal(3, shown.Count);
	}

	[Fact]
	public void StatusPanel_StacksTheActivePlayersIcons_AndShowsEachPawnsBaseOrFinishedIcon()
	{
		// Only teams 0 (human) and 2 (AI) play.
		Build("h-a-");
		PlayerStatusOrganizer panel = Parts.Add<PlayerStatusOrganizer>("PlayerStatus");
		panel.buttonCollider = panel.gameObject.AddComponent<BoxCollider>();
		panel.offset = 40f;
		panel.edges = new GameObject[4];
		panel.statusIcons = new PlayerStatusIndicator[4];
		for (int t = 0; t < 4; t++) {
			panel.edges[t] = Parts.Make("edge", panel.gameObject);
			PlayerStatusIndicator icons = panel.statusIcons[t] = Parts.Add<PlayerStatusIndicator>("icons", panel.gameObject);
			icons.computerIcon = Parts.Make("computer", icons.gameObject);
			icons.humanIcon = Parts.Make("human", icons.gameObject);
			icons.slotIcons = new SlotStatusIcons[4];
			for (int k = 0; k < 4; k++) {
				icons.slotIcons[k] = new SlotStatusIcons { atBaseIcon = Parts.Make("base", icons.gameObject), finishedIcon = Parts.Make("finished", icons.gameObject) };
				pawns[4 * t + k].statusIndicator = icons;
			}
		}
		gm.playerStatusOrganizer = panel;
		Start();
		// The collider's height is the 40 offset times the two active players.
		Assert.Equal(80f, panel.buttonCollider.size.y);
		for (int t = 0; t < 4; t++) {
			bool on = t % 2 == 0;
			Assert.Equal(on, panel.edges[t].activeSelf && panel.statusIcons[t].gameObject.activeSelf);
			if (!on) continue;
			// Icons stack by team index: team 0 at −40 and team 2 at 0.
			Assert.Equal(t * 20f - 40f, panel.statusIcons[t].transform.localPosition.y);
			Assert.Equal(t == 0, panel.statusIcons[t].humanIcon.activeSelf);
			Assert.Equal(t == 2, panel.statusIcons[t].computerIcon.activeSelf);
			Assert.True(panel.statusIcons[t].slotIcons.All(s => s.atBaseIcon.activeSelf && !s.finishedIcon.activeSelf));
		}
		SlotStatusIcons first = panel.statusIcons[0].slotIcons[0];
		Place(0, 56);
		// Leaving the base clears the base icon at once. The finished icon appears only when the
		// pawn reaches 57 with the roll of 1.
		Assert.False(first.atBaseIcon.activeSelf || first.finishedIcon.activeSelf);
		Roll(1);
		Assert.True(first.finishedIcon.activeSelf && !first.atBaseIcon.activeSelf);
	}
}
