/*
 * Runs the turn loop of a board game in which teams move pawns from their bases along numbered
 * fields to ending fields, as a per-frame state machine in Update. beginNewGame resets pawns and
 * bases; each turn then passes through a camera wait, a throw, move selection and move playback
 * before the next playable team is activated. PrepareSelectors matches the throw against the
 * active team's pawns and fills the selectors array with pawn and target pairs. A click or the AI
 * choice goes to TripPlaner, which changes board state at once and returns an AnimationClip of
 * position curves and events for a pionek_drager to play; battlePlaner and victoryJump extend that
 * same player_animator timeline by advancing endofAnim. activeTeam, currentThrow, filledSelectors,
 * sixsInRow and canReroll carry the turn between these calls.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Update has no branch for gpWaitForEndMove; DOant is what moves the game on from there. AICanMove
/// is the only shown place that lets an AI team pick its move.
/// </summary>
[Serializable]
public class gameplay_manager : MonoBehaviour
{
    public CameraDirector cameraDirector;
    /// <summary>
    /// Seconds, on scaled time, that Update waits in gpWaitForBeginPlay before the first
    /// SwitchTurn. beginPlayDelayAccu counts toward it and is zeroed by Start and beginNewGame.
    /// </summary>
    public float beginPlayDelay;
    /// <summary>
    /// Seconds between a finished turn and activation of the next team. Its accumulator adds
    /// deltaTime divided by timeScale, so the pause lasts the same real time at any non-zero time
    /// scale and stands still while timeScale is zero.
    /// </summary>
    public float waitForNextTeamDelay;
    private float beginPlayDelayAccu;
    private float waitForNextTeamDelayAccu;
    [NonSerialized]
    public static gameplay_manager instance;
    [NonSerialized]
    public static bool bUseFastMode;
    [NonSerialized]
    public static bool bGameHasFinished;
    /// <summary>
    /// Filled from index 0 by PrepareSelectors, so the first filledSelectors entries hold the
    /// current choices and the rest have a null pionek. Start calls Init on every entry, so no
    /// entry may be null there.
    /// </summary>
    public pionki_selection[] selectors;
    public GameObject pionki;
    public GameObject inputMObj;
    public GameObject fields;
    private InputManager im;
    private fields_manager fm;
    public pionki_manager pm;
    /// <summary>
    /// Seconds an AI team waits in gpWaitForThrow before throwing. AI_D_TIMER counts down from it
    /// and is reloaded after each AI throw, at each AI turn start and on a new game.
    /// </summary>
    public float AI_action_delay;
    private float AI_D_TIMER;
    /// <summary>
    /// Indexed by the team number GetTeamNumber returns; this order is also the turn order used by
    /// activateNextTeam and by beginNewGame to choose the first team.
    /// </summary>
    public playerObj_container[] players;
    public bool allowPowerups;
    public bool allowShortcuts;
    public gameplayState currentState;
    /// <summary>
    /// Entry n-1 tells whether a throw of n may take a pawn out of its base; throws larger than the
    /// array always may. See CheckCanStart.
    /// </summary>
    public bool[] allowBaseLeaveAt;
    public AIDifficulty difficulty;
    /// <summary>
    /// Counts down each frame from hideTextAfter, which showText and showRoll set. While it is
    /// above zero, bLockMoves stays true, so Update neither auto-picks a human's single choice nor
    /// ends a turn that has no moves.
    /// </summary>
    private float textHider;
    public float hideTextAfter;
    public GameObject[] subTexts;
    public GameObject pdragerPrefab;
    public GameObject teleportPrefab;
    /// <summary>
    /// Number of teams that have brought all their pawns to the finish in this game; values 1 to 4
    /// pick the message and finishedAt place in TripPlaner. beginNewGame zeroes it.
    /// </summary>
    private int victoryCntr;
    /// <summary>
    /// Sixes thrown in a row by the active team. Update allows a bonus roll only while it is below
    /// three, and TripPlaner lowers it by one when a bonus-roll field is reached.
    /// </summary>
    private int sixsInRow;
    /// <summary>
    /// Must be set through AICanMove before an AI team's move is picked in gpWaitForMove; it is
    /// cleared again each time the AI throws.
    /// </summary>
    private bool acm;
    private bool canReroll;
    public EndOfGame endOfGameComponent;
    public GameObject FightEffect;
    public teamName activeTeam;
    /// <summary>
    /// Index into players of the active team, or -1 before the first team is chosen.
    /// </summary>
    private int actTeamNumba;
    private bool isAI;
    /// <summary>
    /// 0 means no throw yet, -1 as read from the InputManager's GetLTV only starts the dice roll
    /// animation, and 1 to 6 is a throw. TripPlaner may replace it when a bonus field is reached.
    /// </summary>
    public int currentThrow;
    private bool waitingForSwitch;
    /// <summary>
    /// Highest field id from the fields_manager's GetMaxID, cached in Start; PrepareSelectors
    /// reflects targets that would pass it.
    /// </summary>
    private int mfid;
    /// <summary>
    /// Number of selectors PrepareSelectors filled for the current throw.
    /// </summary>
    private int filledSelectors;
    public bool useThrowButton;
    public ParticleSystem ssParticles;
    public GameObject psel_particles;
    [NonSerialized]
    public static bool UseSound = true;
    public AudioListener listener;
    public GameObject victory_sound_player;
    public GameObject player_switch_snd;
    public GameObject pionek_jump_player;
    public GameObject[] attacks_snd;
    public GameObject[] punches_snd;
    public GameObject annus_snd;
    public GameObject bonus_snd;
    public GameObject happy_snd;
    public GameObject trophyTemplate;
    public HUDStatusInfo messageBox;
    /// <summary>
    /// Recomputed at the start of each Update from textHider, and cleared when a move starts.
    /// </summary>
    private bool bLockMoves;
    /// <summary>
    /// whatToDoReminderTime counts down while a human has not thrown and replays the roll animation
    /// when it runs out. whereToGoReminderTime counts down while a human chooses a pawn; selector
    /// arcs and selector updates only run once it reaches zero. SwitchTurn reloads both from their
    /// delays.
    /// </summary>
    private float whatToDoReminderTime;
    public float whatToDoReminderDelay;
    public PlayerStatusOrganizer playerStatusOrganizer;
    public float whereToGoReminderDelay;
    private float whereToGoReminderTime;
    public bool showRollAnimation;
    public DicePlusConnectionManager dph;
    /// <summary>
    /// Trophies of this game in the order AddTrophy received them; trophyCounter is the next free
    /// index.
    /// </summary>
    private TrophyObject[] trophies;
    private int trophyCounter;

    /// <summary>
    /// Defaults for a new component. Unity applies serialized field values after construction, so
    /// values stored in the scene replace these public defaults.
    /// </summary>
    public gameplay_manager() {
        this.AI_action_delay = 1f;
        this.players = new playerObj_container[4];
        this.allowPowerups = true;
        this.allowShortcuts = true;
        this.currentState = gameplayState.gpPausedMenu;
        this.allowBaseLeaveAt = new bool[6];
        this.difficulty = AIDifficulty.adNormal;
        this.hideTextAfter = 3f;
        this.activeTeam = teamName.noTeam;
        this.actTeamNumba = -1;
        this.trophies = new TrophyObject[16];
    }

    /// <summary>
    /// Draws part of an arc from from to to with GL lines. Each point is lifted along arcDirection
    /// by height times the sine of its progress, so the lift is 0 at both ends and height at the
    /// middle. section holds start and end as fractions of the straight distance, and only segments
    /// whose straight-line base point lies in that range are drawn. If arrowHead is given, it is
    /// moved to the last computed point and faced along the last step.
    /// </summary>
    public static void DrawArcSection(Vector3 from, Vector3 to, int steps, float height, Vector3 arcDirection, Material material, Camera camera, Vector2 section, GameObject arrowHead) {
        if (Mathf.Approximately(section.x, section.y))
            return;
        steps = Mathf.Max(3, steps);
        Vector3 destination = to - from;
        float phaseStep = (float)Math.PI / steps;
        Vector3 stepVector = destination / steps;
        float sectionStart = Vector3.Distance(from, from + destination * section.x);
        float sectionEnd = Vector3.Distance(from, from + destination * section.y);
        material.SetPass(0);
        GL.PushMatrix();
        GL.LoadProjectionMatrix(camera.projectionMatrix);
        GL.Begin(GL.LINES);
        Vector3 currentPoint = from;
        Vector3 previousPoint = from;
        int stepIndex = 1;
        while (stepIndex <= steps) {
            Vector3 basePoint = from + stepVector * stepIndex;
            previousPoint = currentPoint;
            // The offset is computed before the range test. After a break, currentPoint therefore
            // already holds the first arc point past the section end, and the arrowhead is placed
            // there.
            currentPoint = basePoint + Mathf.Sin(phaseStep * stepIndex) * arcDirection * height;
            if (Vector3.Distance(from, basePoint) > sectionEnd)
                break;
            else if (Vector3.Distance(from, basePoint) >= sectionStart) {
                GL.Vertex(previousPoint);
                GL.Vertex(currentPoint);
            }
            ++stepIndex;
        }
        GL.End();
        GL.PopMatrix();
        if (arrowHead && currentPoint != previousPoint) {
            arrowHead.transform.position = currentPoint;
            arrowHead.transform.forward = currentPoint - previousPoint;
        }
    }

    /// <summary>
    /// Draws one arc per active selector, from above its pawn to its target field. The end height
    /// uses the pawn offset when the target field is occupied and the field offset otherwise.
    /// Nothing is drawn until whereToGoReminderTime has run out, the same gate Update applies to
    /// selector updates.
    /// </summary>
    public virtual void DrawSelectionTargets() {
        if (this.whereToGoReminderTime > 0f)
            return;
        int index = 0;
        int count = this.selectors.Length;
        while (index < count) {
            pionki_selection pionkiSelection = this.selectors[index];
            if (pionkiSelection != null && pionkiSelection.bIsActive) {
                Vector3 origin = pionkiSelection.pionek.transform.position + pionki_selection.pawnHeightOffset;
                Vector3 destination = pionkiSelection.targetField.transform.position + (!pionkiSelection.targetField.isOcupied() ? pionki_selection.fieldHeightOffset : pionki_selection.pawnHeightOffset);
                gameplay_manager.DrawArcSection(origin, destination, 31, 0.5f, Vector3.up, pionkiSelection.lineMaterial, this.cameraDirector.mainCamera, pionkiSelection.arcSection, pionkiSelection.arrowHead);
            }
            ++index;
        }
    }

    /// <summary>
    /// Fixed mapping: green 0, yellow 1, blue 2, red 3, and -1 for any other value. Unlike
    /// GetTeamNumber, it does not depend on the order of players and does not resolve currentTeam.
    /// </summary>
    public static int GetTeamID(teamName team) {
        return team == teamName.greenTeam ? 0 : (team == teamName.yellowTeam ? 1 : (team == teamName.blueTeam ? 2 : (team == teamName.redTeam ? 3 : -1)));
    }

    /// <summary>
    /// Starts a turn for team. gpWaitForCamera makes Update wait until the camera reports ready
    /// before a throw is accepted, and both reminder timers restart.
    /// </summary>
    public virtual void SwitchTurn(teamName team) {
        this.currentState = gameplayState.gpWaitForCamera;
        this.cameraDirector.ChangeView(team);
        this.whatToDoReminderTime = this.whatToDoReminderDelay;
        this.whereToGoReminderTime = this.whereToGoReminderDelay;
        this.AnimDice(team);
    }

    /// <summary>
    /// Blinks the centre LED of every connected die in the team's flash colour, but only when the
    /// team is not AI. team must resolve to an entry in players, because the number is used as an
    /// index without a check.
    /// </summary>
    public virtual void AnimDice(teamName team) {
        int teamNumber = this.GetTeamNumber(team);
        foreach (DicePlus dicePlus in this.dph.getConnectedDice()) {
            if (this.players[teamNumber].plState != teamState.teamAI) {
                dicePlus.runBlinkAnimation(DicePlusConnector.LedFace.Center, 100, this.players[teamNumber].plColorFlash, 200, 300, 5);
            }
        }
    }

    /// <summary>
    /// Coroutine that swaps pawn visuals for the camera mode. In top view, each available pawn
    /// shows topViewMesh and hides its default mesh and projector; in other modes the reverse.
    /// Switching to top view first waits a quarter of the camera animation, while other modes
    /// switch at once. Trophy icons and selector scales follow in the same pass.
    /// </summary>
    public virtual IEnumerator OnChangeCameraMode(CameraMode mode) {
        if (mode == CameraMode.CM_TopView)
            yield return new WaitForSeconds(this.cameraDirector.animDuration * 0.25f);
        pionekContainer[] pTable = this.pm.pTable;
        int index = 0;
        int length = pTable.Length;
        for (; index < length; ++index) {
            pionekContainer pionekContainer = pTable[index];
            if (pionekContainer && pionekContainer.IsAvailable())
            {
                pionekContainer.defaultMesh.SetActive(mode != CameraMode.CM_TopView);
                pionekContainer.topViewMesh.SetActive(mode == CameraMode.CM_TopView);
                pionekContainer.projectorComponent.SetActive(mode != CameraMode.CM_TopView);
            }
        }
        this.ShowTrophyIcon(mode == CameraMode.CM_TopView);
        pionki_selection[] selectorsList = this.selectors;
        int selectorIndex = 0;
        for (length = selectorsList.Length; selectorIndex < length; ++selectorIndex)
            selectorsList[selectorIndex].AdjustScale();
    }

    public virtual void OnChangeCameraView(teamName team) {
    }

    /// <summary>
    /// Enters gpGameOver. When no EndOfGame component is assigned, the GAME_OVER text is shown
    /// instead of the stats screen.
    /// </summary>
    public virtual void EndGame() {
        this.currentState = gameplayState.gpGameOver;
        if (this.endOfGameComponent == null)
            this.StartCoroutine(this.showText("GAME_OVER", teamName.currentTeam));
        else
            this.endOfGameComponent.ShowStatsScreen(this);
    }

    /// <summary>
    /// Random.Range with int bounds excludes 1000, so a value from 0 to 999 modulo the array length
    /// picks the index. For three sounds, index 0 gets 334 of the values and indices 1 and 2 get
    /// 333 each. An empty array throws DivideByZeroException.
    /// </summary>
    public virtual GameObject GetRandomAttackSnd() {
        int index = UnityEngine.Random.Range(0, 1000) % this.attacks_snd.Length;
        return this.attacks_snd[index];
    }

    /// <summary>
    /// Same selection as GetRandomAttackSnd, over punches_snd.
    /// </summary>
    public virtual GameObject GetRandomPunchSnd() {
        int index = UnityEngine.Random.Range(0, 1000) % this.punches_snd.Length;
        return this.punches_snd[index];
    }

    /// <summary>
    /// Teams not found in players fall back to white.
    /// </summary>
    public virtual Color GetTeamColor(teamName tn) {
        int teamNumber = this.GetTeamNumber(tn);
        return teamNumber >= 0 ? this.players[teamNumber].plColor : Color.white;
    }

    /// <summary>
    /// Linear search of selectors for toCheck. Unfilled selectors hold a null pionek, so a null
    /// toCheck matches them; the caller in Update still discards it with its own truth test.
    /// </summary>
    public virtual bool CheckInSelectors(pionekContainer toCheck) {
        for (int index = 0; index < this.selectors.Length; ++index) {
            if (this.selectors[index] != null && this.selectors[index].pionek == toCheck)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Starts or stops the emitter of each selector. The second argument is true when an earlier
    /// selector targets the same field number: with targets 7, 3, 7 only the third gets it. The
    /// third argument marks the first selector. When activating, only selectors holding a pawn are
    /// touched; when deactivating, all of them are.
    /// </summary>
    public virtual void ActivateSelectors(bool doActivate, bool emitersOnly) {
        for (int index = 0; index < this.selectors.Length; ++index) {
            bool drawPionek = false;
            for (int earlier = 0; earlier < index; ++earlier) {
                if (this.selectors[index].atTarget == this.selectors[earlier].atTarget)
                    drawPionek = true;
            }
            if (this.selectors[index] != null && (this.selectors[index].pionek || !doActivate))
                this.selectors[index].StartEmiter(doActivate, drawPionek, index == 0);
        }
    }

    /// <summary>
    /// Clears every selector, then scans the pawn table in order and fills selectors from index 0
    /// with active-team pawns that can move by currentThrow, storing the target number in atTarget
    /// and its board_field in targetField. It stops when the table or the selectors run out and
    /// returns how many it filled. psm filters the targets. psmFinishOnly keeps only field pawns
    /// that land on an ending field. psmGoodies keeps moves onto an enemy, a bonus that is not
    /// annus, or a shortcut. psmNoBaddies drops occupied, reflected or annus targets, and psmAny
    /// keeps every legal move.
    /// </summary>
    public virtual int PrepareSelectors(bool canStart, prep_sel_mode psm) {
        int pawnIndex = 0;
        int filledCount = 0;
        // psmCheckCycle tries psmFinishOnly, psmGoodies, psmNoBaddies and psmAny in that order and
        // stops at the first mode that fills any selector; any other mode runs a single pass.
        bool cycleModes = psm == prep_sel_mode.psmCheckCycle;
        for (int index = 0; index < this.selectors.Length; ++index)
            this.selectors[index].pionek = null;
        while (true) {
            if (cycleModes) {
                switch (psm) {
                    case prep_sel_mode.psmCheckCycle:
                        psm = prep_sel_mode.psmFinishOnly;
                        break;
                    case prep_sel_mode.psmFinishOnly:
                        psm = prep_sel_mode.psmGoodies;
                        break;
                    case prep_sel_mode.psmGoodies:
                        psm = prep_sel_mode.psmNoBaddies;
                        break;
                    default:
                        psm = prep_sel_mode.psmAny;
                        break;
                }
            }
            for (; pawnIndex < this.pm.pTable.Length && filledCount < this.selectors.Length; ++pawnIndex) {
                pionekContainer pionekContainer = this.pm.pTable[pawnIndex];
                GameObject gameObject = null;
                board_field targetField = null;
                if (pionekContainer && pionekContainer.pionek_team == this.activeTeam && pionekContainer.IsAvailable())
                    if (canStart && psm != prep_sel_mode.psmFinishOnly && pionekContainer.GetPawnState() == pionekState.psAtBase) {
                        gameObject = this.fm.GetField(this.activeTeam, 1);
                        if (!gameObject || ((board_field)gameObject.GetComponent(typeof(board_field))).CheckFieldStatus(this.activeTeam) == fieldStatus.fsFull)
                            continue;
                        targetField = (board_field)gameObject.GetComponent(typeof(board_field));
                        if (psm == prep_sel_mode.psmGoodies && targetField.CheckFieldStatus(this.activeTeam) != fieldStatus.fsEnemy)
                            continue;
                        if (psm == prep_sel_mode.psmNoBaddies && targetField.isOcupied())
                            continue;
                        this.selectors[filledCount].pionek = pionekContainer;
                        this.selectors[filledCount].atTarget = 1;
                        this.selectors[filledCount].targetField = targetField;
                        ++filledCount;
                    } else if (pionekContainer.GetPawnState() == pionekState.psAtField) {
                        // Targets past the last field reflect back by the overshoot. Example: mfid
                        // 44, on field 42, throw 5 gives 47, which reflects to 44 - 3 = 41 and
                        // marks the move as bounced.
                        int fieldNo = pionekContainer.fieldNo + this.currentThrow;
                        bool bounced = false;
                        if (fieldNo > this.mfid) {
                            fieldNo = this.mfid - (fieldNo - this.mfid);
                            bounced = true;
                        }
                        gameObject = this.fm.GetField(this.activeTeam, fieldNo);
                        // A target that does not exist, or is full for this team, is skipped in
                        // every mode.
                        if (!gameObject || ((board_field)gameObject.GetComponent(typeof(board_field))).CheckFieldStatus(this.activeTeam) == fieldStatus.fsFull)
                            continue;
                        targetField = (board_field)gameObject.GetComponent(typeof(board_field));
                        if (psm == prep_sel_mode.psmFinishOnly && !((board_field)gameObject.GetComponent(typeof(board_field))).isEndingField)
                            continue;
                        // A goodies move lands on an enemy; failing that, on a bonus that is not
                        // annus; failing that, on a shortcut for the pawn's team.
                        if (psm == prep_sel_mode.psmGoodies) {
                            bool isGoodMove = targetField.CheckFieldStatus(pionekContainer.pionek_team) == fieldStatus.fsEnemy;
                            if (targetField.bonusSlot && !isGoodMove)
                                isGoodMove = !((bonus_effect)targetField.bonusSlot.GetComponent(typeof(bonus_effect))).IsAnnus();
                            if (!isGoodMove)
                                isGoodMove = targetField.isShortcutForTeam(pionekContainer.pionek_team);
                            if (!isGoodMove)
                                continue;
                        }
                        // Besides an occupied target or an annus bonus, a reflected move also
                        // counts as bad.
                        if (psm == prep_sel_mode.psmNoBaddies) {
                            bool isBadMove = bounced || targetField.isOcupied();
                            if (targetField.bonusSlot && !isBadMove)
                                isBadMove = ((bonus_effect)targetField.bonusSlot.GetComponent(typeof(bonus_effect))).IsAnnus();
                            if (isBadMove)
                                continue;
                        }
                        this.selectors[filledCount].pionek = pionekContainer;
                        this.selectors[filledCount].atTarget = fieldNo;
                        this.selectors[filledCount].targetField = targetField;
                        ++filledCount;
                    }
            }
            // On retry the pawn scan restarts, while filledCount stays 0 because no selector was
            // filled.
            if (cycleModes && psm != prep_sel_mode.psmAny && filledCount == 0) {
                pawnIndex = 0;
            } else
                break;
        }
        return filledCount;
    }

    /// <summary>
    /// Returns the index in players whose plName equals tn; teamName.currentTeam matches the entry
    /// of activeTeam. The first match wins, and -1 means none. Every players entry must be
    /// non-null.
    /// </summary>
    public virtual int GetTeamNumber(teamName tn) {
        for (int index = 0; index < this.players.Length; ++index) {
            if (this.players[index].plName == tn || tn == teamName.currentTeam && this.players[index].plName == this.activeTeam)
                return index;
        }
        return -1;
    }

    /// <summary>
    /// Marks aTeam as active and mirrors it into the pionki_manager when pionki is set. isAI is
    /// taken from the players entry named aTeam; if none matches, isAI keeps its previous value.
    /// </summary>
    public virtual void activateTeam(teamName aTeam) {
        for (int index = 0; index < this.players.Length; ++index) {
            if (this.players[index].plName == aTeam)
                this.isAI = this.players[index].plState == teamState.teamAI;
        }
        this.activeTeam = aTeam;
        if (!this.pionki)
            return;
        ((pionki_manager)this.pionki.GetComponent(typeof(pionki_manager))).ActiveTeam = aTeam;
    }

    /// <summary>
    /// Looks at the other teams in cyclic order after the active one and activates the first whose
    /// plState carries the teamPlayable flag, updating actTeamNumba. Example: with four players and
    /// index 2 active, it checks 3, 0 and 1, so the active team itself is never chosen. Returns
    /// false when none qualifies, which Update turns into EndGame.
    /// </summary>
    public virtual bool activateNextTeam() {
        int currentIndex = this.GetTeamNumber(this.activeTeam);
        for (int candidate = currentIndex + 1; candidate < currentIndex + this.players.Length; ++candidate) {
            teamState plState = this.players[candidate % this.players.Length].plState;
            if (((plState & teamState.teamPlayable) != 0)) {
                this.activateTeam(this.players[candidate % this.players.Length].plName);
                this.actTeamNumba = candidate % this.players.Length;
                // A lower new index means the order wrapped past the end, as in the step from
                // index 3 to index 0. With powerups on, bonuses therefore respawn once per round.
                if (this.actTeamNumba < currentIndex && this.allowPowerups)
                    this.fm.respawnBonuses(false);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Despite the name, this only checks whether the team's plState carries the teamPlayable flag
    /// and does not look at pawns; an unknown team gives false.
    /// </summary>
    public virtual bool HasAvailablePawn(teamName team) {
        int index = 0;
        int length = this.players.Length;
        while (index < length) {
            playerObj_container objContainer = this.players[index];
            if (objContainer.plName == team)
                return (objContainer.plState & teamState.teamPlayable) != 0;
            ++index;
        }
        return false;
    }

    /// <summary>
    /// Leaves move playback for gpSelectNextTeam, where Update chooses between a bonus roll and the
    /// next team. A pending gpStartNewGame is kept, so a new game is not overridden.
    /// </summary>
    public virtual void DOant() {
        if (this.currentState != gameplayState.gpStartNewGame)
            this.currentState = gameplayState.gpSelectNextTeam;
    }

    /// <summary>
    /// Registers this manager in instance before any Start runs.
    /// </summary>
    public virtual void Awake() {
        gameplay_manager.instance = this;
    }

    /// <summary>
    /// Resolves references not assigned in the scene by looking up the objects named campos and
    /// fields. It then caches the highest field id, hands the teleport prefab to pionek_drager
    /// through its static field, keeps the screen awake and initialises every selector. The game
    /// stays in gpPausedMenu until another state is set.
    /// </summary>
    public virtual void Start() {
        this.beginPlayDelayAccu = 0f;
        this.dph = DicePlusConnectionManager.Instance;
        if (!this.inputMObj)
            this.inputMObj = GameObject.Find("campos");
        if (this.inputMObj)
            this.im = (InputManager)this.inputMObj.GetComponent(typeof(InputManager));
        if (!this.fields)
            this.fields = GameObject.Find("fields");
        if (this.fields) {
            this.fm = (fields_manager)this.fields.GetComponent(typeof(fields_manager));
            this.mfid = this.fm.GetMaxID();
        }
        if (this.pionki)
            this.pm = (pionki_manager)this.pionki.GetComponent(typeof(pionki_manager));
        if (this.teleportPrefab)
            pionek_drager.telPref = this.teleportPrefab;
        this.currentState = gameplayState.gpPausedMenu;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        int index = 0;
        int length = this.selectors.Length;
        while (index < length) {
            this.selectors[index].Init();
            ++index;
        }
    }

    /// <summary>
    /// Picks a selector index for automatic play: -1 with no choices, 0 with one, and otherwise a
    /// uniform index from 0 to filledSelectors - 1, since the int Range excludes its maximum.
    /// Update also uses it for humans who have only one choice.
    /// </summary>
    public virtual int AIfunct() {
        return this.filledSelectors != 0 ? (this.filledSelectors != 1 ? UnityEngine.Random.Range(0, this.filledSelectors) : 0) : -1;
    }

    /// <summary>
    /// Returns the base object of forTeam whose baseField slotContent is obj, or null when the team
    /// is unknown or no base holds obj.
    /// </summary>
    public virtual GameObject findBaseWith(GameObject obj, teamName forTeam) {
        int teamNumber = this.GetTeamNumber(forTeam);
        if (teamNumber == -1)
            return null;
        for (int index = 0; index < this.players[teamNumber].bases.Length; ++index) {
            if (this.players[teamNumber].bases[index] && ((baseField)this.players[teamNumber].bases[index].GetComponent(typeof(baseField))).slotContent == obj)
                return this.players[teamNumber].bases[index];
        }
        return null;
    }

    /// <summary>
    /// Asks each base of forTeam in order to release obj and stops at the first that reports
    /// success. Returns false when the team is unknown or no base did.
    /// </summary>
    public virtual bool freeBaseWith(GameObject obj, teamName forTeam) {
        int teamNumber = this.GetTeamNumber(forTeam);
        if (teamNumber == -1)
            return false;
        for (int index = 0; index < this.players[teamNumber].bases.Length; ++index) {
            if (this.players[teamNumber].bases[index] && ((baseField)this.players[teamNumber].bases[index].GetComponent(typeof(baseField))).freeSlotContaining(obj))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Appends a fight on field bf to the timeline in pa. The moving pawn is held at its entry
    /// point while each occupant with a free base slot of the field's owner is beaten, dragged by
    /// its own pionek_drager and sent home; occupants without a free slot stay on the field. Board
    /// state changes at once: the victim becomes psAtBase with fieldNo 0, its base slot is taken
    /// and its field slot is cleared, while the visuals follow through animation events. Returns
    /// null, with nothing changed, if bf, the moving pawn, pa.ac or pa.curves is absent.
    /// </summary>
    public virtual player_animator battlePlaner(player_animator pa, board_field bf, pionekContainer attacker, bool minusField) {
        if (!bf || !attacker || !pa.ac || pa.curves == null)
            return null;
        pa.endofAnim = pa.endofAnim + 0.1f;
        teamName fieldOwner = bf.CheckFieldOwner();
        Vector3 blankSection = bf.GetEnterPointEx(attacker.pionek_obj);
        pa.endofAnim = pa.endofAnim + 0.1f;
        // Two keys at the same point 0.025 s apart hold the pawn still, so curve interpolation
        // does not drift while events play around it. Example: an endofAnim of 1.0 on entry gives
        // keys at 1.2 and 1.225.
        pa.curves[0].AddKey(new Keyframe(pa.endofAnim, blankSection.x));
        pa.curves[1].AddKey(new Keyframe(pa.endofAnim, blankSection.y));
        pa.curves[2].AddKey(new Keyframe(pa.endofAnim, blankSection.z));
        pa.endofAnim = pa.endofAnim + 0.025f;
        pa.curves[0].AddKey(new Keyframe(pa.endofAnim, blankSection.x));
        pa.curves[1].AddKey(new Keyframe(pa.endofAnim, blankSection.y));
        pa.curves[2].AddKey(new Keyframe(pa.endofAnim, blankSection.z));
        for (int index = 0; index < bf.sloty.Length; ++index) {
            if (bf.sloty[index]) {
                // Each defeated occupant goes to the first free base slot of the field's owner, as
                // CheckFieldOwner reports it.
                GameObject victimSlot = this.GetFirstFreeSlot(fieldOwner);
                if (victimSlot) {
                    AnimationEvent faceEvent = new AnimationEvent();
                    faceEvent.time = pa.endofAnim;
                    faceEvent.functionName = "AnimFaceEachOther";
                    faceEvent.objectReferenceParameter = bf.sloty[index];
                    pa.ac.AddEvent(faceEvent);
                    if (gameplay_manager.UseSound)
                        pa.AddEvObj(pa.endofAnim, "Spawn", this.GetRandomAttackSnd());
                    if (this.cameraDirector.GetCameraMode() == CameraMode.CM_TopView && this.FightEffect != null)
                        pa.AddEvObj(pa.endofAnim, "Spawn", this.FightEffect);
                    // 0 or 1. The same choice pairs beat-up with hit-up, or beat-down with
                    // hit-down, so the two pawns' animations match.
                    int beatVariant = UnityEngine.Random.Range(0, 2);
                    pa.endofAnim = pa.endofAnim + 0.15f;
                    // The victim gets its own drager, whose clip carries only events: its beat
                    // animation, a punch sound 0.025 s later, a fade-out and the respawn into the
                    // base slot.
                    GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.pdragerPrefab, bf.sloty[index].transform.position, Quaternion.identity);
                    AnimationClip animationClip = new AnimationClip();
                    AnimationEvent beatEvent = new AnimationEvent();
                    beatEvent.time = pa.endofAnim;
                    beatEvent.functionName = "AnimateObjFast";
                    beatEvent.stringParameter = beatVariant == 0 ? "beat-up_01" : "beat-down_01";
                    animationClip.AddEvent(beatEvent);
                    if (gameplay_manager.UseSound) {
                        AnimationEvent punchSoundEvent = new AnimationEvent();
                        punchSoundEvent.time = pa.endofAnim + 0.025f;
                        punchSoundEvent.functionName = "Spawn";
                        punchSoundEvent.objectReferenceParameter = this.GetRandomPunchSnd();
                        animationClip.AddEvent(punchSoundEvent);
                    }
                    pionekContainer pionekContainer = (pionekContainer)bf.sloty[index].GetComponent(typeof(pionekContainer));
                    float fadeDuration = pionekContainer.fadeComponent.fadeDuration;
                    float beatLength = bf.sloty[index].animation[beatVariant == 0 ? "beat-up_01" : "beat-down_01"].length;
                    AnimationEvent fadeOutEvent = new AnimationEvent();
                    // Victim timing is measured from the current endofAnim. The fade starts 0.5 s
                    // after the beat animation ends, and the respawn comes 0.25 s after the fade
                    // ends. Example: endofAnim 2.0, a 1.2 s beat and a 0.5 s fade put the fade at
                    // 3.7 and the respawn at 4.45.
                    fadeOutEvent.time = pa.endofAnim + beatLength + 0.5f;
                    fadeOutEvent.functionName = "FadeOutPawnOnKill";
                    animationClip.AddEvent(fadeOutEvent);
                    AnimationEvent respawnEvent = new AnimationEvent();
                    respawnEvent.time = pa.endofAnim + beatLength + 0.75f + fadeDuration;
                    respawnEvent.functionName = "RespawnTo";
                    respawnEvent.objectReferenceParameter = victimSlot;
                    animationClip.AddEvent(respawnEvent);
                    // The pawn record found by pionki_manager.FindMatching is reset to the base
                    // now, before any of the scheduled events play.
                    pionekContainer matching = this.pm.FindMatching(bf.sloty[index]);
                    if (matching)
                    {
                        matching.fieldNo = 0;
                        matching.SetPawnState(pionekState.psAtBase);
                    }
                    ((baseField)victimSlot.GetComponent(typeof(baseField))).ocupySlot(bf.sloty[index]);
                    gameObject.animation.AddClip(animationClip, "drag_anim");
                    ((pionek_drager)gameObject.GetComponent(typeof(pionek_drager))).Initialize(bf.sloty[index]);
                    // Clearing the slot frees the field for the moving pawn's own occupation
                    // events.
                    bf.sloty[index] = null;
                    // The moving pawn plays the matching hit animation, then idles. The timeline
                    // is then extended by 0.75 s plus the victim's fade duration before the pawn
                    // walks on.
                    pa.AddEvStr(pa.endofAnim, "AnimateObjFast", beatVariant == 0 ? "hit-up_001" : "hit-down_001");
                    pa.endofAnim = pa.endofAnim + attacker.pionek_obj.animation[beatVariant == 0 ? "hit-up_001" : "hit-down_001"].length;
                    pa.AddEvStr(pa.endofAnim, "AnimateObjFast", "idle_001");
                    pa.endofAnim = pa.endofAnim + (0.75f + fadeDuration);
                }
            }
        }
        Vector3 enterPoint = bf.GetEnterPoint();
        pa.AddEvStr(pa.endofAnim, "AnimateObjFast", "walk_001");
        // minusField selects OcupyFieldMinus instead of OcupyField, 0.1 s after the walk animation
        // starts.
        if (minusField)
            pa.AddEvObj(pa.endofAnim + 0.1f, "OcupyFieldMinus", bf.gameObject);
        else
            pa.AddEvObj(pa.endofAnim + 0.1f, "OcupyField", bf.gameObject);
        pa.endofAnim = pa.endofAnim + 0.05f;
        // The closing pair of hold keys reuses the entry point computed before the fight, so the
        // pawn stays there until the caller's next key.
        pa.curves[0].AddKey(new Keyframe(pa.endofAnim, blankSection.x));
        pa.curves[1].AddKey(new Keyframe(pa.endofAnim, blankSection.y));
        pa.curves[2].AddKey(new Keyframe(pa.endofAnim, blankSection.z));
        pa.endofAnim = pa.endofAnim + 0.025f;
        pa.curves[0].AddKey(new Keyframe(pa.endofAnim, blankSection.x));
        pa.curves[1].AddKey(new Keyframe(pa.endofAnim, blankSection.y));
        pa.curves[2].AddKey(new Keyframe(pa.endofAnim, blankSection.z));
        return pa;
    }

    /// <summary>
    /// Plans the whole move of pc for currentThrow and returns it as an AnimationClip: x, y and z
    /// position curves in player_animator are keyed at increasing times, and events trigger
    /// animations, sounds and field updates. Board and turn state change immediately while the clip
    /// is built: slots, the pawn's field and state, currentThrow, canReroll and the finish
    /// counters. A pawn in its base teleports to field 1. Otherwise the pawn walks field by field,
    /// jumping blocked fields, and the final field may apply a bonus, a fight, a finish or a
    /// shortcut. Returns null for a null pc.
    /// </summary>
    public virtual AnimationClip TripPlaner(pionekContainer pc) {
        if (!pc)
            return null;
        pc.pionek_obj.animation.Stop();
        player_animator pa = new player_animator();
        AnimationEvent animationEvent = null;
        string runAnim = "run_001";
        float stepDuration = 0.25f;
        for (int index = 0; index < pa.curves.Length; ++index)
            pa.curves[index] = new AnimationCurve();
        float jumpLength = pc.pionek_obj.animation["jump_02"].length;
        // Timelines of pawns with fieldNo 0 start at 0.15 s.
        if (pc.fieldNo == 0)
            pa.endofAnim = 0.15f;
        // The first key is the pawn's current position, so the curves start where the pawn stands.
        pa.curves[0].AddKey(new Keyframe(pa.endofAnim, pc.pionek_obj.transform.position.x));
        pa.curves[1].AddKey(new Keyframe(pa.endofAnim, pc.pionek_obj.transform.position.y));
        pa.curves[2].AddKey(new Keyframe(pa.endofAnim, pc.pionek_obj.transform.position.z));
        GameObject forcedTarget = null;
        bool minusField = false;
        // Pawns in their base teleport: they fade out in place, the curves jump to field 1's entry
        // point while the pawn is invisible, the pawn fades in, and a fight follows if field 1
        // holds an enemy. Example with fieldNo 0 and a 0.4 s fade: fade-out at 0.15, last base key
        // at 0.6, field key at 0.65, fade-in at 0.75, done at 1.2.
        if (pc.GetPawnState() == pionekState.psAtBase) {
            GameObject firstField = this.fm.GetField(pc.pionek_team, 1);
            if (firstField) {
                board_field boardField = (board_field)firstField.GetComponent(typeof(board_field));
                Vector3 enterPoint = boardField.GetEnterPoint();
                if (boardField) {
                    animationEvent = new AnimationEvent();
                    animationEvent.time = 0f;
                    animationEvent.functionName = "LaunchObjAnim";
                    animationEvent.stringParameter = "teleport-in_001";
                    pa.ac.AddEvent(animationEvent);
                    float fadeDuration = pc.fadeComponent.fadeDuration;
                    animationEvent = new AnimationEvent();
                    animationEvent.time = pa.endofAnim;
                    animationEvent.functionName = "FadeOutPawn";
                    pa.ac.AddEvent(animationEvent);
                    pa.endofAnim = pa.endofAnim + (fadeDuration + 0.05f);
                    pa.curves[0].AddKey(new Keyframe(pa.endofAnim, pc.pionek_obj.transform.position.x));
                    pa.curves[1].AddKey(new Keyframe(pa.endofAnim, pc.pionek_obj.transform.position.y));
                    pa.curves[2].AddKey(new Keyframe(pa.endofAnim, pc.pionek_obj.transform.position.z));
                    pa.endofAnim = pa.endofAnim + 0.05f;
                    pa.curves[0].AddKey(new Keyframe(pa.endofAnim, enterPoint.x));
                    pa.curves[1].AddKey(new Keyframe(pa.endofAnim, enterPoint.y));
                    pa.curves[2].AddKey(new Keyframe(pa.endofAnim, enterPoint.z));
                    pa.endofAnim = pa.endofAnim + 0.1f;
                    animationEvent = new AnimationEvent();
                    animationEvent.time = pa.endofAnim;
                    animationEvent.functionName = "FadeInPawn";
                    pa.ac.AddEvent(animationEvent);
                    pa.endofAnim = pa.endofAnim + (fadeDuration + 0.05f);
                    // The base slot is released and updateField(1) is called now; field 1 is
                    // passed as forcedTarget to the closing OcupyFieldForced event.
                    this.freeBaseWith(pc.pionek_obj, this.activeTeam);
                    pc.updateField(1);
                    pc.onMinusField = false;
                    if (boardField.CheckFieldStatus(pc.pionek_team) == fieldStatus.fsEnemy)
                        pa = this.battlePlaner(pa, boardField, pc, false);
                }
                forcedTarget = firstField;
            }
        } else {
            int startFieldNo = pc.fieldNo;
            bool walkingForward = true;
            int lastFieldId = 0;
            GameObject stepField = null;
            int fieldId = 0;
            bool jumping = false;
            board_field currentField = null;
            // Steps one field at a time. walkingForward is true while walking forward; once a
            // field id has no field, lastFieldId records the last existing id and the remaining
            // steps bounce backwards from it. Example: last id 40, at 38, throw 5: ids 39, 40,
            // then 41 is missing, so lastFieldId = 40 and steps 3..5 visit 40-41+40 = 39, 38, 37.
            for (int index = 1; index <= this.currentThrow; ++index) {
                bool isLastStep = index == this.currentThrow;
                bool isFirstStep = index == 1;
                if (walkingForward) {
                    fieldId = startFieldNo + index;
                    stepField = this.fm.GetField(this.activeTeam, fieldId);
                    if (!stepField) {
                        // The same iteration continues into the bounce branch below, so this step
                        // lands on lastFieldId - 1 rather than being lost.
                        lastFieldId = fieldId - 1;
                        walkingForward = false;
                    }
                }
                if (!walkingForward) {
                    // This is a reflection around lastFieldId: fieldId = 2 * lastFieldId -
                    // (startFieldNo + index). After an annus bonus on field 20 with a new move of
                    // 3, lastFieldId and startFieldNo are both 20, so the steps visit 19, 18 and
                    // 17.
                    fieldId = lastFieldId - (startFieldNo + index) + lastFieldId;
                    stepField = this.fm.GetField(this.activeTeam, fieldId);
                }
                // A step that reaches no field, even after reflecting, ends the walk early; the
                // last reached field stays the destination.
                if (!stepField)
                    break;
                currentField = (board_field)stepField.GetComponent(typeof(board_field));
                forcedTarget = currentField.gameObject;
                // An intermediate field blocks when it has no free slot. The final field blocks
                // only when CheckFieldStatus reports it full for this team, so enemies there are
                // fought instead. On the first blocked field a jump starts: its sound and
                // jumpLength go on the timeline, and the jump event is kept pending. Further
                // blocked fields in a row add nothing, and the pending event is added when the
                // pawn lands on the next open field.
                if (!isLastStep ? !((board_field)stepField.GetComponent(typeof(board_field))).hasFreeSlot() : ((board_field)stepField.GetComponent(typeof(board_field))).CheckFieldStatus(this.activeTeam) == fieldStatus.fsFull) {
                    // Breaking here leaves currentField at the blocked final field, which is still
                    // occupied below; PrepareSelectors does not offer targets that are full for
                    // this team.
                    if (isLastStep)
                        break;
                    else if (jumping)
                        continue;
                    else {
                        jumping = true;
                        animationEvent = new AnimationEvent();
                        animationEvent.functionName = "LaunchObjAnim";
                        animationEvent.stringParameter = "jump_02";
                        animationEvent.time = pa.endofAnim;
                        pa.AddEvObj(pa.endofAnim, "Spawn", this.pionek_jump_player);
                        pa.endofAnim = pa.endofAnim + jumpLength;
                    }
                } else {
                    // On landing after a jump, the pending jump event is added and running resumes
                    // with no extra step time, because the jump already advanced the timeline.
                    if (jumping) {
                        if (!object.ReferenceEquals(animationEvent, null))
                            pa.ac.AddEvent(animationEvent);
                        animationEvent = new AnimationEvent();
                        animationEvent.time = pa.endofAnim;
                        animationEvent.functionName = "AnimateObjFast";
                        animationEvent.stringParameter = runAnim;
                        pa.ac.AddEvent(animationEvent);
                        jumping = false;
                    } else {
                        // The run animation is started only on the first step; each later step
                        // just adds stepDuration.
                        if (isFirstStep) {
                            animationEvent = new AnimationEvent();
                            animationEvent.time = pa.endofAnim;
                            animationEvent.functionName = "AnimateObjFast";
                            animationEvent.stringParameter = runAnim;
                            pa.ac.AddEvent(animationEvent);
                        }
                        pa.endofAnim = pa.endofAnim + stepDuration;
                    }
                    Vector3 enterPointEx = currentField.GetEnterPointEx(pc.pionek_obj);
                    // Intermediate steps add one key per field, at that field's entry point for
                    // this pawn.
                    if (!isLastStep) {
                        pa.curves[0].AddKey(pa.endofAnim, enterPointEx.x);
                        pa.curves[1].AddKey(pa.endofAnim, enterPointEx.y);
                        pa.curves[2].AddKey(pa.endofAnim, enterPointEx.z);
                    } else {
                        // A negative final field number marks a minus field. It is stored on the
                        // pawn and selects the Minus variant of the closing occupation event.
                        minusField = fieldId < 0;
                        pc.onMinusField = minusField;
                        pa.curves[0].AddKey(new Keyframe(pa.endofAnim, enterPointEx.x));
                        pa.curves[1].AddKey(new Keyframe(pa.endofAnim, enterPointEx.y));
                        pa.curves[2].AddKey(new Keyframe(pa.endofAnim, enterPointEx.z));
                        bonusUsage bonusUsage = this.fm.GetBonusUsage(currentField.bonusSlot);
                        // A bonus is used only once: PickUp happens now, and DigestBonus fires on
                        // the field when the timeline reaches it. An annus bonus plays the sad
                        // animation and turns the walk backwards; any other bonus plays the happy
                        // animation.
                        if (this.allowPowerups && currentField.bonusSlot && bonusUsage != null && !bonusUsage.IsPickedUp()) {
                            bonusUsage.PickUp();
                            bonus_effect bonusEffect = (bonus_effect)currentField.bonusSlot.GetComponent(typeof(bonus_effect));
                            pa.AddEvObj(pa.endofAnim, "DigestBonus", currentField.gameObject);
                            pa.endofAnim = pa.endofAnim + 0.1f;
                            if (bonusEffect.IsAnnus()) {
                                pa.AddEvStr(pa.endofAnim, "AnimateObjFast", "sad_001");
                                pa.AddEvObj(pa.endofAnim + 0.025f, "Spawn", this.annus_snd);
                                float bonusAnimLength = pc.pionek_obj.animation["sad_001"].length;
                                pa.endofAnim = pa.endofAnim + bonusAnimLength;
                                walkingForward = false;
                                // An annus field switches the walk to the backward direction, with
                                // lastFieldId as the pivot at the current field.
                                lastFieldId = fieldId;
                            } else {
                                pa.AddEvStr(pa.endofAnim, "AnimateObjFast", "happy_001");
                                pa.AddEvObj(pa.endofAnim + 0.025f, "Spawn", this.bonus_snd);
                                float bonusAnimLength = pc.pionek_obj.animation["happy_001"].length;
                                pa.endofAnim = pa.endofAnim + bonusAnimLength;
                            }
                            // A bonus-roll field makes the throw a 6 and allows another throw;
                            // lowering sixsInRow by one grants one more roll before the limit of
                            // three, for example from 2 back to 1. The break leaves the step loop,
                            // so the finish and shortcut checks for this field are skipped, and
                            // the field is still occupied after the loop.
                            if (bonusEffect.IsBonusRoll()) {
                                this.currentThrow = 6;
                                this.canReroll = true;
                                index = 6;
                                --this.sixsInRow;
                                break;
                            } else {
                                // Other bonuses restart the walk from this field with a new step
                                // count. When bouncing back, the count is capped at fieldId - 1 so
                                // the walk cannot go below field 1. Example: fieldId 3, bounce, new
                                // move 5 gives currentThrow 2. Setting index to 0 makes the loop's
                                // increment start again at 1.
                                int newMove = bonusEffect.GetNewMove(this.currentThrow);
                                this.currentThrow = !walkingForward && fieldId - 1 <= newMove ? Mathf.Min(newMove, fieldId - 1) : newMove;
                                index = 0;
                                startFieldNo = fieldId;
                                // pionek_drager receives this manager through a static field
                                // before the gmDisplayText event is scheduled.
                                pionek_drager.gm = this;
                                pa.AddEvStr(pa.endofAnim, "gmDisplayText", bonusEffect.GetBonusText());
                                pa.endofAnim = pa.endofAnim + 0.1f;
                                pa.curves[0].AddKey(new Keyframe(pa.endofAnim, enterPointEx.x));
                                pa.curves[1].AddKey(new Keyframe(pa.endofAnim, enterPointEx.y));
                                pa.curves[2].AddKey(new Keyframe(pa.endofAnim, enterPointEx.z));
                                pa.endofAnim = pa.endofAnim + 0.025f;
                                pa.curves[0].AddKey(new Keyframe(pa.endofAnim, enterPointEx.x));
                                pa.curves[1].AddKey(new Keyframe(pa.endofAnim, enterPointEx.y));
                                pa.curves[2].AddKey(new Keyframe(pa.endofAnim, enterPointEx.z));
                            }
                        } else if (currentField.CheckFieldStatus(this.activeTeam) == fieldStatus.fsEnemy) {
                            pa = this.battlePlaner(pa, currentField, pc, minusField);
                            forcedTarget = currentField.gameObject;
                        }
                        // On an ending field, victoryJump is planned while the pawn is not yet
                        // psFinished, and then the state is set. When pionki_manager reports the
                        // whole team finished, victoryCntr picks the message and place: first gets
                        // 0, second 1, third 2, and the fourth team gets YOU_LOST with 3. The team
                        // is then marked teamFinished. forcedTarget is cleared, so the clip does
                        // not occupy a field at its end.
                        if (currentField.isEndingField) {
                            pa = this.victoryJump(pa, currentField, pc);
                            pc.SetPawnState(pionekState.psFinished);
                            if (gameplay_manager.UseSound)
                                UnityEngine.Object.Instantiate(this.victory_sound_player);
                            if (this.pm.CheckPlayerState(pc.pionek_team) == pionekState.psFinished)
                            {
                                ++this.victoryCntr;
                                switch (this.victoryCntr) {
                                    case 1:
                                        this.StartCoroutine(this.showText("FINISHED_1ST", pc.pionek_team));
                                        this.players[this.GetTeamNumber(teamName.currentTeam)].finishedAt = 0;
                                        break;
                                    case 2:
                                        this.StartCoroutine(this.showText("FINISHED_2ND", pc.pionek_team));
                                        this.players[this.GetTeamNumber(teamName.currentTeam)].finishedAt = 1;
                                        break;
                                    case 3:
                                        this.StartCoroutine(this.showText("FINISHED_3RD", pc.pionek_team));
                                        this.players[this.GetTeamNumber(teamName.currentTeam)].finishedAt = 2;
                                        break;
                                    case 4:
                                        this.StartCoroutine(this.showText("YOU_LOST", pc.pionek_team));
                                        this.players[this.GetTeamNumber(teamName.currentTeam)].finishedAt = 3;
                                        break;
                                    default:
                                        break;
                                }
                                this.players[this.GetTeamNumber(pc.pionek_team)].plState = teamState.teamFinished;
                            }
                            forcedTarget = null;
                        } else if (this.allowShortcuts && currentField.isShortcutForTeam(pc.pionek_team)) {
                            board_field chainEnd = null;
                            int nextFieldId;
                            for (nextFieldId = currentField.GetNextFieldID(pc.pionek_team, true); nextFieldId != 0; nextFieldId = chainEnd.GetNextFieldID(pc.pionek_team, true))
                                chainEnd = (board_field)this.fm.GetField(pc.pionek_team, nextFieldId).GetComponent(typeof(board_field));
                            forcedTarget = chainEnd.gameObject;
                            if (chainEnd.CheckFieldStatus(pc.pionek_team) != fieldStatus.fsFull) {
                                board_field chainField = null;
                                for (int chainFieldId = currentField.GetNextFieldID(pc.pionek_team, true); chainFieldId != 0; chainFieldId = chainField.GetNextFieldID(pc.pionek_team, true))
                                {
                                    chainField = (board_field)this.fm.GetField(pc.pionek_team, chainFieldId).GetComponent(typeof(board_field));
                                    if (!chainField)
                                        break;
                                    Vector3 enterPoint = chainField.GetEnterPoint();
                                    pa.AddEvStr(pa.endofAnim, "AnimateObjFast", runAnim);
                                    pa.endofAnim = pa.endofAnim + stepDuration;
                                    pa.AddToCurves(pa.endofAnim, enterPoint);
                                    if (chainField.CheckFieldStatus(pc.pionek_team) == fieldStatus.fsEnemy)
                                        pa = this.battlePlaner(pa, chainField, pc, false);
                                    forcedTarget = chainField.gameObject;
                                }
                            }
                        }
                    }
                }
            }
            // The old field is looked up with pc.fieldNo, which still names the field the move
            // started from even when a redirecting bonus restarted the walk.
            GameObject oldField = this.fm.GetField(this.activeTeam, pc.fieldNo);
            // The start field, if one exists, releases the pawn. The final field is taken with
            // ocupySlotPC unless it is an ending field.
            if (oldField)
                ((board_field)oldField.GetComponent(typeof(board_field))).freeSlotContaining(pc.pionek_obj);
            if (currentField)
            {
                // When the loop already handled this ending field, victoryJump returns pa
                // unchanged, because the pawn was set to psFinished there.
                if (currentField.isEndingField)
                {
                    pa = this.victoryJump(pa, currentField, pc);
                }
                else
                {
                    currentField.ocupySlotPC(pc);
                }
            }
        }
        // Curves are applied before the closing events are added: idle 0.1 s before the end,
        // EndMove with this manager's object at the end, and the forced occupation of forcedTarget
        // 0.1 s after it.
        pa.ApplyCurves();
        pa.AddEvObj(pa.endofAnim, "EndMove", this.gameObject);
        pa.AddEvStr(pa.endofAnim - 0.1f, "LaunchObjAnim", "idle_001");
        if (minusField)
            pa.AddEvObj(pa.endofAnim + 0.1f, "OcupyFieldForcedMinus", forcedTarget);
        else
            pa.AddEvObj(pa.endofAnim + 0.1f, "OcupyFieldForced", forcedTarget);
        return pa.ac;
    }

    public virtual void generateVictim(GameObject obj) {
    }

    /// <summary>
    /// Plans the finish of pc: the happy animation and sound, then a fade-out. If the team still
    /// has a free base slot, a VictorySpawnTrophy event for that slot follows the fade, and a
    /// respawn into the slot comes once the trophy animation plus 0.5 s has passed. A pawn that is
    /// already psFinished returns pa unchanged, so this is added only once per pawn.
    /// </summary>
    public virtual player_animator victoryJump(player_animator pa, board_field bf, pionekContainer pc) {
        if (pc.GetPawnState() == pionekState.psFinished)
            return pa;
        AnimationEvent happyEvent = new AnimationEvent();
        happyEvent.time = pa.endofAnim;
        happyEvent.functionName = "AnimateObjFast";
        happyEvent.stringParameter = "happy_001";
        pa.ac.AddEvent(happyEvent);
        pa.AddEvObj(pa.endofAnim + 0.025f, "Spawn", this.happy_snd);
        pa.endofAnim = pa.endofAnim + pc.pionek_obj.animation["happy_001"].length;
        float fadeDuration = pc.fadeComponent.fadeDuration;
        AnimationEvent fadeOutEvent = new AnimationEvent();
        fadeOutEvent.time = pa.endofAnim;
        fadeOutEvent.functionName = "FadeOutPawn";
        pa.ac.AddEvent(fadeOutEvent);
        pa.endofAnim = pa.endofAnim + (fadeDuration + 0.5f);
        GameObject firstFreeSlot = this.GetFirstFreeSlot(this.activeTeam);
        if (firstFreeSlot)
        {
            AnimationEvent trophyEvent = new AnimationEvent();
            trophyEvent.time = pa.endofAnim;
            trophyEvent.functionName = "VictorySpawnTrophy";
            trophyEvent.objectReferenceParameter = (baseField)firstFreeSlot.GetComponent(typeof(baseField));
            pa.ac.AddEvent(trophyEvent);
            pa.endofAnim = pa.endofAnim + (this.trophyTemplate.animation.clip.length + 0.5f);
            AnimationEvent respawnEvent = new AnimationEvent();
            respawnEvent.time = pa.endofAnim;
            respawnEvent.functionName = "VictoryRespawnTo";
            respawnEvent.objectReferenceParameter = firstFreeSlot;
            pa.ac.AddEvent(respawnEvent);
        }
        return pa;
    }

    /// <summary>
    /// Tells whether a pawn may leave its base with currentThrow. Throws beyond allowBaseLeaveAt
    /// are always allowed. Otherwise entry currentThrow - 1 decides, and a field 1 that is full for
    /// the team forbids it. Example: with six entries, a throw of 6 reads index 5. currentThrow
    /// must be at least 1 here.
    /// </summary>
    public virtual bool CheckCanStart() {
        if (this.currentThrow > this.allowBaseLeaveAt.Length)
            return true;
        bool canStart = this.allowBaseLeaveAt[this.currentThrow - 1];
        GameObject field = this.fm.GetField(this.activeTeam, 1);
        if (field)
            canStart = canStart && ((board_field)field.GetComponent(typeof(board_field))).CheckFieldStatus(this.activeTeam) != fieldStatus.fsFull;
        return canStart;
    }

    /// <summary>
    /// Per-frame state machine. gpStartNewGame resets through beginNewGame into gpWaitForBeginPlay,
    /// whose delay ends in SwitchTurn. gpWaitForCamera waits for the camera, gpWaitForThrow gets a
    /// throw and prepares selectors, and gpWaitForMove picks and plans a move, ending in
    /// gpWaitForEndMove. DOant leads on to gpSelectNextTeam, which grants a bonus roll or goes to
    /// gpWaitForNextTeam; that state activates the next team or ends the game.
    /// </summary>
    public virtual void Update() {
        this.textHider = this.textHider - UnityEngine.Time.deltaTime;
        this.bLockMoves = this.textHider > 0f;
        bool canStart = false;
        if (gameplay_manager.bGameHasFinished && this.currentState != gameplayState.gpGameOver) {
            this.EndGame();
            gameplay_manager.bGameHasFinished = false;
        }
        // An AI throws a random 1 to 6 after AI_action_delay. On a six, the selectors are first
        // prepared without base leaving, so pawns already on the board are preferred; canStart is
        // used only if that finds nothing, or when the throw is not a six. acm is cleared, so the
        // move waits for AICanMove.
        if (this.currentState == gameplayState.gpWaitForThrow) {
            if (this.isAI) {
                this.AI_D_TIMER = this.AI_D_TIMER - UnityEngine.Time.deltaTime;
                if (this.AI_D_TIMER < 0f) {
                    this.AI_D_TIMER = this.AI_action_delay;
                    this.currentState = gameplayState.gpWaitForMove;
                    this.whatToDoReminderTime = this.whatToDoReminderDelay;
                    this.currentThrow = UnityEngine.Random.Range(1, 7);
                    if (gameplay_manager.UseSound)
                        this.audio.Play();
                    this.StartCoroutine(this.showRoll(this.currentThrow.ToString(), teamName.currentTeam));
                    canStart = this.CheckCanStart();
                    this.filledSelectors = 0;
                    if (this.currentThrow == 6)
                        this.filledSelectors = this.PrepareSelectors(false, prep_sel_mode.psmCheckCycle);
                    if (this.filledSelectors == 0)
                        this.filledSelectors = this.PrepareSelectors(canStart, prep_sel_mode.psmCheckCycle);
                    this.acm = false;
                }
            } else {
                // A human's throw comes from the throw button or from the InputManager's GetLTV. A
                // positive value prepares selectors with psmAny and lights them, and -1 only
                // starts the roll animation. Otherwise the reminder counts down in real time and
                // replays the roll animation when it expires.
                if (this.currentThrow <= 0)
                    this.currentThrow = this.im.GetLTV();
                if (this.currentThrow > 0) {
                    this.currentState = gameplayState.gpWaitForMove;
                    this.whatToDoReminderTime = this.whatToDoReminderDelay;
                    this.StartCoroutine(this.showRoll(this.currentThrow.ToString(), teamName.currentTeam));
                    this.im.ResetLTV();
                    this.pm.AwaitSelection(this.activeTeam);
                    canStart = this.CheckCanStart();
                    this.filledSelectors = this.PrepareSelectors(canStart, prep_sel_mode.psmAny);
                    if (this.filledSelectors > 0)
                        this.ActivateSelectors(!this.isAI, true);
                } else if (this.currentThrow == -1) {
                    DicePlusSystemAnimation.Instance.runRollAnimation();
                    this.im.ResetLTV();
                } else {
                    // Dividing by timeScale turns scaled deltaTime into real time. The zero check
                    // avoids a division by zero and freezes the reminder while paused. Example:
                    // timeScale 0.5 and deltaTime 0.01 subtract 0.02.
                    this.whatToDoReminderTime = this.whatToDoReminderTime - (Mathf.Approximately(0, UnityEngine.Time.timeScale) ? 0 : UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
                    if (this.whatToDoReminderTime <= 0f) {
                        this.whatToDoReminderTime = this.whatToDoReminderDelay;
                        DicePlusSystemAnimation.Instance.runRollAnimation();
                    }
                }
            }
            // Counts sixes for the bonus roll; a throw of 0 or -1 changes neither counter.
            // Example: throws of 6, 6, 6 raise sixsInRow to 3, after which gpSelectNextTeam
            // refuses another roll.
            if (this.currentThrow == 6) {
                ++this.sixsInRow;
                this.canReroll = true;
            } else if (this.currentThrow > 0) {
                this.sixsInRow = 0;
                this.canReroll = false;
            }
        } else if (this.currentState == gameplayState.gpWaitForMove) {
            bool canLeaveBase = this.CheckCanStart();
            // Humans are served every frame, an AI only after AICanMove has set acm. With no
            // choices, the turn ends once no message is showing.
            if (!this.isAI || this.acm) {
                if (this.filledSelectors == 0 && !this.bLockMoves)
                    this.currentState = gameplayState.gpSelectNextTeam;
                else {
                    if (this.filledSelectors > 0 && this.im.didRoll())
                        DicePlusSystemAnimation.Instance.runInteractAnimation();
                    pionekContainer pionekContainer;
                    // The choice is automatic for an AI, and for a human with exactly one option
                    // once no message is showing. Otherwise the pawn last selected through
                    // pionki_manager is used, but only if it is one of the selectors.
                    if (this.isAI || this.filledSelectors == 1 && !this.bLockMoves) {
                        int index = this.AIfunct();
                        pionekContainer = index != -1 ? this.selectors[index].pionek : null;
                    } else {
                        this.whereToGoReminderTime = this.whereToGoReminderTime - (Mathf.Approximately(0, UnityEngine.Time.timeScale) ? 0 : UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
                        pionekContainer = this.pm.GetLastSelection();
                        if (!this.CheckInSelectors(pionekContainer))
                            pionekContainer = null;
                    }
                    // A drager object is created for the move and receives the planned clip. Only
                    // a non-null clip moves the state to gpWaitForEndMove, turns the selectors off
                    // and reloads the where-to-go reminder.
                    if (pionekContainer) {
                        this.bLockMoves = false;
                        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.pdragerPrefab);
                        AnimationClip animationClip = this.TripPlaner(pionekContainer);
                        if (animationClip) {
                            gameObject.animation.AddClip(animationClip, "drag_anim");
                            ((pionek_drager)gameObject.GetComponent(typeof(pionek_drager))).Initialize(pionekContainer.pionek_obj);
                            this.currentState = gameplayState.gpWaitForEndMove;
                            this.whereToGoReminderTime = this.whereToGoReminderDelay;
                            this.ActivateSelectors(false, true);
                        }
                    }
                }
            }
        } else if (this.currentState == gameplayState.gpSelectNextTeam) {
            this.ActivateSelectors(false, true);
            this.im.ResetLTV();
            // A bonus roll keeps the same team. It needs canReroll, set by a six or a bonus-roll
            // field, fewer than three sixes in a row and a playable team. Returning early skips
            // the selector updates for this frame.
            if (this.canReroll && this.sixsInRow < 3 && this.HasAvailablePawn(this.activeTeam)) {
                this.currentState = gameplayState.gpWaitForThrow;
                this.showTextWithAnim("BONUS_ROLL", teamName.currentTeam);
                this.currentThrow = 0;
                return;
            } else
                this.currentState = gameplayState.gpWaitForNextTeam;
        } else if (this.currentState == gameplayState.gpWaitForNextTeam) {
            // This is a real-time wait, as in the reminders. When it elapses, the six counter and
            // the throw are cleared and the next playable team gets the turn, or the game ends if
            // none is left. A human turn starts with the roll animation, an AI turn with a full
            // AI_action_delay.
            this.waitForNextTeamDelayAccu = this.waitForNextTeamDelayAccu + (Mathf.Approximately(0, UnityEngine.Time.timeScale) ? 0 : UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
            if (this.waitForNextTeamDelayAccu >= this.waitForNextTeamDelay) {
                this.waitForNextTeamDelayAccu = 0f;
                this.sixsInRow = 0;
                this.currentThrow = 0;
                if (!this.activateNextTeam())
                    this.EndGame();
                else {
                    this.SwitchTurn(this.activeTeam);
                    if (this.isAI)
                        this.AI_D_TIMER = this.AI_action_delay;
                    else
                        DicePlusSystemAnimation.Instance.runRollAnimation();
                }
            }
        } else if (this.currentState == gameplayState.gpWaitForCamera) {
            if (this.cameraDirector.IsReady())
                this.currentState = gameplayState.gpWaitForThrow;
        } else if (this.currentState == gameplayState.gpWaitForBeginPlay) {
            // Unlike the other waits, this one uses scaled time. SwitchTurn changes the state, so
            // this runs once; bonuses are then respawned with true.
            this.beginPlayDelayAccu = this.beginPlayDelayAccu + UnityEngine.Time.deltaTime;
            if (this.beginPlayDelayAccu >= this.beginPlayDelay) {
                this.SwitchTurn(this.activeTeam);
                if (this.allowPowerups)
                    this.fm.respawnBonuses(true);
            }
        } else if (this.currentState == gameplayState.gpStartNewGame) {
            this.beginNewGame();
            return;
        }
        // While the where-to-go reminder is running, active selectors are not updated.
        if (this.whereToGoReminderTime > 0f)
            return;
        int selectorIndex = 0;
        int length = this.selectors.Length;
        while (selectorIndex < length) {
            pionki_selection pionkiSelection = this.selectors[selectorIndex];
            if (pionkiSelection != null && pionkiSelection.bIsActive)
                pionkiSelection.Update();
            ++selectorIndex;
        }
    }

    /// <summary>
    /// Debug aid that samples the three curves every 0.05 s from 0 to endofAnim and draws the path
    /// as red lines, which stay visible for three seconds.
    /// </summary>
    public virtual void DebugDrawCurves(player_animator pa) {
        if (pa == null || pa.curves == null) {
            Debug.Log("EMPTY CURVE");
        } else {
            Vector3 previousPoint = new Vector3(pa.curves[0].Evaluate(0.0f), pa.curves[1].Evaluate(0.0f), pa.curves[2].Evaluate(0.0f));
            for (float time = 0.0f; time < pa.endofAnim; time = (float)(time + 0.0500000007450581)) {
                Vector3 point = new Vector3(pa.curves[0].Evaluate(time), pa.curves[1].Evaluate(time), pa.curves[2].Evaluate(time));
                Debug.DrawLine(previousPoint, point, Color.red, 3f);
                previousPoint = point;
            }
        }
    }

    /// <summary>
    /// Frees every base slot of every player; each bases entry must be set.
    /// </summary>
    public virtual void ResetSlots() {
        int playerIndex = 0;
        int playerCount = this.players.Length;
        while (playerIndex < playerCount) {
            int baseIndex = 0;
            int baseCount = this.players[playerIndex].bases.Length;
            while (baseIndex < baseCount) {
                ((baseField)this.players[playerIndex].bases[baseIndex].GetComponent(typeof(baseField))).freeSlot();
                ++baseIndex;
            }
            ++playerIndex;
        }
    }

    /// <summary>
    /// Returns the first unoccupied base of forTeam in bases order, or null if all are taken or the
    /// team is unknown. The break leaves only the inner loop, so the scan continues through the
    /// remaining players. Every base entry of a matching player must be set.
    /// </summary>
    public virtual GameObject GetFirstFreeSlot(teamName forTeam) {
        GameObject freeSlot = null;
        GameObject slot = null;
        int playerIndex = 0;
        int playerCount = this.players.Length;
        while (playerIndex < playerCount) {
            if (this.players[playerIndex].plName == forTeam) {
                int baseIndex = 0;
                int baseCount = this.players[playerIndex].bases.Length;
                while (baseIndex < baseCount) {
                    slot = this.players[playerIndex].bases[baseIndex];
                    if (!((baseField)slot.GetComponent(typeof(baseField))).isOcupied()) {
                        freeSlot = slot;
                        break;
                    } else
                        ++baseIndex;
                }
            }
            ++playerIndex;
        }
        return freeSlot;
    }

    /// <summary>
    /// Coroutine that stops the current animation, waits one frame, plays napis_anim and shows
    /// aText in the message box for activeTeam, passing 100 as the second argument. Resetting
    /// textHider locks automatic moves until hideTextAfter seconds have passed.
    /// </summary>
    public virtual IEnumerator showText(string aText, teamName forTeam) {
        this.animation.Stop();
        yield return null;
        this.animation.Play("napis_anim", PlayMode.StopAll);
        this.textHider = this.hideTextAfter;
        this.messageBox.ShowText(aText, 100f, this.cameraDirector.GetCameraMode(), this.activeTeam);
    }

    /// <summary>
    /// Shows the text and blinks the dice of forTeam, which must resolve in players as AnimDice
    /// requires.
    /// </summary>
    public virtual void showTextWithAnim(string aText, teamName forTeam) {
        this.StartCoroutine(this.showText(aText, forTeam));
        this.AnimDice(forTeam);
    }

    /// <summary>
    /// Same sequence as showText, with roll_anim and 250 as the message box's second argument;
    /// Update uses it to show the thrown number.
    /// </summary>
    public virtual IEnumerator showRoll(string aText, teamName forTeam) {
        this.animation.Stop();
        yield return null;
        this.animation.Play("roll_anim", PlayMode.StopAll);
        this.textHider = this.hideTextAfter;
        this.messageBox.ShowText(aText, 250f, this.cameraDirector.GetCameraMode(), this.activeTeam);
    }

    /// <summary>
    /// Resets everything for a new game. Selectors go off, bonuses and trophies are cleared, the
    /// first playable team in players order becomes active, all base slots are freed and every pawn
    /// is reset. Pawns of teams that are off or not in players are hidden and set to psUnused; the
    /// others are shown and placed in the first free base slot of their team, in pTable order. The
    /// map building effects are played, player status is laid out, and the game enters
    /// gpWaitForBeginPlay.
    /// </summary>
    public virtual void beginNewGame() {
        gameplay_manager.bGameHasFinished = false;
        this.ActivateSelectors(false, false);
        this.fm.resetBonuses();
        this.DestroyTrophies();
        this.messageBox.ResetText();
        this.victoryCntr = 0;
        for (int teamIndex = 0; teamIndex < this.players.Length; ++teamIndex) {
            teamState plState = this.players[teamIndex].plState;
            if ((plState & teamState.teamPlayable) != 0) {
                this.activateTeam(this.players[teamIndex].plName);
                this.actTeamNumba = teamIndex;
                break;
            }
        }
        this.ResetSlots();
        pionki_manager pawnManager = (pionki_manager)this.pionki.GetComponent(typeof(pionki_manager));
        pionekContainer pionekContainer = null;
        GameObject gameObject = null;
        for (int pawnIndex = 0; pawnIndex < pawnManager.pTable.Length; ++pawnIndex) {
            pionekContainer = pawnManager.pTable[pawnIndex];
            pionekContainer.ClearAllDragers();
            pawnManager.pTable[pawnIndex].idleState = true;
            pionekContainer.animation.Play("idle_001");
            int teamNumber = this.GetTeamNumber(pionekContainer.pionek_team);
            if (teamNumber == -1 || this.players[teamNumber].plState == teamState.teamOff) {
                pionekContainer.pionek_obj.SetActiveRecursively(false);
                pionekContainer.SetPawnState(pionekState.psUnused);
            } else {
                pionekContainer.pionek_obj.SetActiveRecursively(true);
                pionekContainer.SetAtBaseScale();
                // ResetSlots ran first, so each team's pawns fill its bases one after another. A
                // pawn left without a free slot keeps its previous position, field and state.
                gameObject = this.GetFirstFreeSlot(pionekContainer.pionek_team);
                if (gameObject)
                {
                    pionekContainer.SetPawnState(pionekState.psAtBase);
                    pionekContainer.fieldNo = 0;
                    ((baseField)gameObject.GetComponent(typeof(baseField))).ocupySlot(pionekContainer.pionek_obj);
                    pionekContainer.pionek_obj.transform.position = gameObject.transform.position;
                    // Faces the pawn by its team's camera angle, turned by
                    // CameraDirector.QuatY180CW.
                    pionekContainer.pionek_obj.transform.rotation = CameraDirector.GetCameraAngle(pionekContainer.pionek_team) * CameraDirector.QuatY180CW;
                    pionekContainer.defaultPosition = pionekContainer.transform.position;
                    ((FadeComponent)pionekContainer.GetComponent(typeof(FadeComponent))).InstantShow();
                }
            }
        }
        this.im.ResetLTV();
        // An AI team throws after a full delay; for a human, the roll animation is started through
        // Invoke after 3 s.
        if (this.isAI)
            this.AI_D_TIMER = this.AI_action_delay;
        else
            this.Invoke("ShowRollAnimation", 3f);
        this.currentThrow = 0;
        this.sixsInRow = 0;
        this.canReroll = false;
        // The true argument includes inactive children, so every BeginPlayMapBulderJS under fields
        // plays, as does the one on the object named Diamond.
        Component[] componentsInChildren = this.fields.GetComponentsInChildren(typeof(BeginPlayMapBulderJS), true);
        int index = 0;
        int length = componentsInChildren.Length;
        while (index < length) {
            Component component = componentsInChildren[index];
            (component as BeginPlayMapBulderJS)?.Play();
            ++index;
        }
        ((BeginPlayMapBulderJS)GameObject.Find("Diamond").GetComponent(typeof(BeginPlayMapBulderJS))).Play();
        if (this.playerStatusOrganizer)
            this.playerStatusOrganizer.Organize(this.players);
        // Reapplies the current camera mode, with true as the second argument.
        this.cameraDirector.InstantChangeCameraMode(this.cameraDirector.GetCameraMode(), true);
        this.currentState = gameplayState.gpWaitForBeginPlay;
        this.beginPlayDelayAccu = 0f;
    }

    public virtual void ShowRollAnimation() {
        DicePlusSystemAnimation.Instance.runRollAnimation();
    }

    /// <summary>
    /// Throws for a human when the throw button is in use and a throw is awaited; Update picks up
    /// the positive currentThrow in the next gpWaitForThrow frame.
    /// </summary>
    public virtual void throwButtonAction() {
        if (!this.useThrowButton || this.isAI || this.currentState != gameplayState.gpWaitForThrow)
            return;
        if (gameplay_manager.UseSound)
            this.audio.Play();
        // Range with an int max excludes 36, so 0..35 mod 6 gives 1..6, each six times.
        this.currentThrow = UnityEngine.Random.Range(0, 36) % 6 + 1;
    }

    /// <summary>
    /// Same conditions as throwButtonAction.
    /// </summary>
    public virtual bool ThrowButtonVisible() {
        return this.useThrowButton && !this.isAI && this.currentState == gameplayState.gpWaitForThrow;
    }

    public virtual void setCameraMode(camMode cm) {
        if (this.im)
            this.im.camera_mode = cm;
    }

    /// <summary>
    /// cmRotate is reported when no InputManager was found.
    /// </summary>
    public virtual camMode getCameraMode() {
        return !this.im ? camMode.cmRotate : this.im.camera_mode;
    }

    /// <summary>
    /// Lets the pending AI move be picked in the next gpWaitForMove frame.
    /// </summary>
    public virtual void AICanMove() {
        this.acm = true;
    }

    /// <summary>
    /// Stores the trophy at trophyCounter and advances the counter. The array holds 16, so a 17th
    /// call before DestroyTrophies is out of range.
    /// </summary>
    public virtual void AddTrophy(TrophyObject other) {
        int index = this.trophyCounter;
        this.trophyCounter = index + 1;
        this.trophies[index] = other;
    }

    /// <summary>
    /// Destroys every stored trophy and restarts the counter. Entries stay in the array, but
    /// Unity's null test treats destroyed objects as absent, so later loops skip them and AddTrophy
    /// overwrites from index 0.
    /// </summary>
    public virtual void DestroyTrophies() {
        int index = 0;
        int length = this.trophies.Length;
        while (index < length) {
            TrophyObject trophy = this.trophies[index];
            if (this.trophies[index])
                UnityEngine.Object.Destroy(trophy.gameObject);
            ++index;
        }
        this.trophyCounter = 0;
    }

    /// <summary>
    /// Switches every stored trophy between its icon and its normal look; OnChangeCameraMode passes
    /// true for top view.
    /// </summary>
    public virtual void ShowTrophyIcon(bool bIsIcon) {
        int index = 0;
        int length = this.trophies.Length;
        while (index < length) {
            TrophyObject trophy = this.trophies[index];
            if (trophy)
                trophy.ShowTrophyIcon(bIsIcon);
            ++index;
        }
    }
}
