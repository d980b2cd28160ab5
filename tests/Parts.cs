// For the camera, menu and scene-piece tests: objects made as a scene load makes them, clicks and
// frames as NGUI and the engine give them, and the static menu choices put back.
using System;
using System.IO;
using UnityEngine;

static class Parts
{
	/// <summary>A new object under parent (a root when null), with components of the given types.</summary>
	public static GameObject Make(string name, GameObject parent = null, params Type[] types)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>A tween on go from `from` to `to`, telling its own object when it ends.</summary>
	public static TweenPosition Slide(GameObject go, Vector3 from, Vector3 to, float duration)
	{
		TweenPosition tween = go.AddComponent<TweenPosition>();
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		tween.eventReceiver = go;
		tween.callWhenFinished = "OnFinishTween";
		return tween;
	}

	public static void Click(Component button)
	{
		button.gameObject.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);
	}

	public static void Run(float seconds, float step = 0.05f) { RunUntil(() => false, seconds, step); }

	/// <summary>Runs frames until done or the time is up; says whether it got done.</summary>
	public static bool RunUntil(Func<bool> done, float seconds, float step = 0.05f)
	{
		for (int i = (int)Math.Round(seconds / step); i > 0 && !done(); i--) Engine.RunFrame(step);
		return done();
	}

	/// <summary>Catches what the engine logs as errors (it logs, and goes on past, a script's exception).</summary>
	public static StringWriter CatchErrors()
	{
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		return errors;
	}

	public static void ResetConfig()
	{
		StartupConfig.bUseFastMode = false;
		StartupConfig.bAllowPowerups = StartupConfig.bAllowShortcuts = StartupConfig.bUseMusic = StartupConfig.bUseSounds = true;
		StartupConfig.gameSpeed = 1f;
		StartupConfig.leaveBaseAt = new[] { false, true, false, true, false, true };
		StartupConfig.playerMode = new[] { teamState.teamHuman, teamState.teamHuman, teamState.teamHuman, teamState.teamHuman };
		gameplay_manager.bUseFastMode = gameplay_manager.bGameHasFinished = false;
		gameplay_manager.UseSound = true;
		Time.fixedDeltaTime = 0.02f;
		AudioListener.volume = 1f;
		DicePlusConnector.Reset();
	}
}
