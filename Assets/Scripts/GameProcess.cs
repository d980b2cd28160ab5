/*
 * Declares the enumerations the game's scripts share: menus, team and pawn states, bonus kinds, AI
 * difficulty, camera and input modes, and turn phases. teamName and pionekState are bit masks that
 * pionekContainer and pionki_manager combine and test bitwise.
 */
using UnityEngine;
using System;

[System.Serializable]
public enum dhMenu
{
	dhmNoMenu,
	// big, composite menus
	dhmMainMenu,
	dhmMainMenuResumable,
	dhmSettings,
	dhmAbout,
	dhmStartGame,
	// in game
	dhmInGamePlaying,
	dhmInGamePaused,
	dhmAskQuit
}

[System.Serializable]
public enum teamState
{
	teamOff,
	teamHuman,
	teamAI,
	teamPlayable,
	teamFinished
}

[System.Serializable]
public enum BType
{
	btExtraRoll,
	btFullBack,
	btF1,
	btF3,
	btB1,
	btB3,
	btRandom
}

[System.Serializable]
public enum AIDifficulty
{
	adEasy,
	adNormal,
	adHard
}

[System.Serializable]
public enum CameraMode
{
	CM_FreeLook,
	CM_PlayerSwitch,
	CM_SideSwitch,
	CM_TopView,
}

[System.Serializable]
public enum gameplayState	// Do NOT touch these!
{
	gpWaitForThrow,
	gpWaitForMove,
	gpWaitForEndMove,
	gpSelectNextTeam,
	gpWaitForCamera,
	gpWaitForBeginPlay,
	gpWaitForNextTeam,
	gpGameOver,
	gpStartNewGame,
	/// <summary>
	/// 666 keeps the paused state well apart from the sequential turn phases above.
	/// </summary>
	gpPausedMenu = 666
}

[System.Serializable]
public enum teamName	// bit mask
{
	noTeam,
	greenTeam = 1,
	yellowTeam = 2,
	blueTeam = 4,
	redTeam = 8,
	/// <summary>
	/// anyTeam is the OR of the four team bits: 1|2|4|8 = 15.
	/// </summary>
	anyTeam = 15,
	currentTeam = 666
}

[System.Serializable]
public enum teamMix
{
	tm_None,
	/// <summary>
	/// Each teamMix value equals the OR of the teamName bits it lists, e.g. tm_GY = 3 = green 1 |
	/// yellow 2, and tm_All = 15.
	/// </summary>
	tm_G,
	tm_Y,
	tm_GY,
	tm_B,
	tm_GB,
	tm_YB,
	tm_GYBr_noR,
	tm_R,
	tm_GR,
	tm_YR,
	tm_GYbR_noB,
	tm_BR,
	tm_GyBR_noY,
	tm_gYBR_noG,
	tm_All
}

[System.Serializable]
public enum pionekState	// bit mask
{
	psUnused,
	psAtBase = 1,
	psAtField = 2,
	/// <summary>
	/// psPlayable = psAtBase | psAtField, so IsAvailable's mask test matches a pawn at base or on
	/// the field.
	/// </summary>
	psPlayable = 3,
	psFinished = 4
}

[System.Serializable]
public enum prep_sel_mode
{
	psmAny,
	psmNoBaddies,
	psmGoodies,
	psmFinishOnly,
	psmCheckCycle = 666
}

[System.Serializable]
public enum fieldStatus
{
	fsFull,
	fsFree,
	fsEnemy
}

[System.Serializable]
public enum dqState
{
	dqsEmpty,
	dqsRunning,
	dqsWaiting,
}

[System.Serializable]
public enum StatusInfoState
{
	SIS_Hidden,         // initial
	SIS_AnimIn,         // then executing animation
	SIS_Visible,        // reach this state after anim
	SIS_AnimOut,        // start animation on deactivation
}

[System.Serializable]
public enum ControlState
{
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}

[System.Serializable]
public enum ConstraintAxis
{
	X,
	Y,
	Z,
}

[System.Serializable]
public enum ClampMode
{
	CM_AttachToEdge,
	CM_Clamp,
	CM_None,
}

// camera rotation mode
[System.Serializable]
public enum camMode
{
	cmFree,
	cmRotate,
	cmTop
}
