/*
 * Holds settings chosen before play in static fields, so they outlive any one component instance.
 * StartNewGame then copies them into the gameplay_manager singleton, the engine time settings and
 * the two audio sources.
 */
using System;
using UnityEngine;

[Serializable]
public class StartupConfig : MonoBehaviour
{
	[NonSerialized]
	public static bool bUseFastMode;
	
	[NonSerialized]
	public static bool bAllowPowerups = true;
	
	[NonSerialized]
	public static bool bAllowShortcuts = true;
	
	[NonSerialized]
	public static bool bUseMusic = true;
	
	[NonSerialized]
	public static bool bUseSounds = true;
	
	[NonSerialized]
	public static float gameSpeed = 1f;
	
	[NonSerialized]
	public static bool[] leaveBaseAt = new bool[] { false, true, false, true, false, true };
	
	[NonSerialized]
	public static teamState[] playerMode = new teamState[] { teamState.teamHuman, teamState.teamHuman, teamState.teamHuman, teamState.teamHuman };
	
	public static void StartNewGame()
	{
		int i;
		gameplay_manager gpm = gameplay_manager.instance;
		gpm.currentState = gameplayState.gpStartNewGame;
		gpm.allowPowerups = StartupConfig.bAllowPowerups;
		gpm.allowShortcuts = StartupConfig.bAllowShortcuts;
		gameplay_manager.bUseFastMode = StartupConfig.bUseFastMode;
		gameplay_manager.UseSound = true;
		Time.timeScale = StartupConfig.gameSpeed;
		// Scaling the physics step with the time scale keeps the number of physics steps per real
		// second the same: at speed 2 the step is 0.04 s, still 50 per real second.
		Time.fixedDeltaTime = 0.02f * StartupConfig.gameSpeed;
		SetConfigUseSounds.mListener.audio.mute = !StartupConfig.bUseSounds;
		SetConfigUseMusic.ambientMusic.mute = !StartupConfig.bUseMusic;
		// Four player modes are copied, so playerMode and players each need at least four entries.
		for (i = 0; i < 4; i++)
		{
			gpm.players[i].plState = StartupConfig.playerMode[i];
		}
		// Six base-leave flags are copied, so both arrays need at least six entries.
		for (i = 0; i < 6; i++)
		{
			gpm.allowBaseLeaveAt[i] = StartupConfig.leaveBaseAt[i];
		}
	}
	
	public virtual void Main()
	{
	}
}
