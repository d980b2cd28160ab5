// Plays one game with four AI players on the scene that Scene builds, printing what the game shows:
// each message as it appears, where the pawns stand after each move, and at the end each team's
// rank from the stats screen. Usage: Example [seed]; the same seed replays the same game.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	const float frameTime = 1f / 30f;
	const float maxGameTime = 6f * 3600f;

	public static int Main(string[] args)
	{
		int seed = args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount & int.MaxValue;
		UnityEngine.Random.InitState(seed);
		Console.WriteLine("seed " + seed);
		for (int t = 0; t < 4; t++)
			StartupConfig.playerMode[t] = teamState.teamAI;
		gameplay_manager gm = Scene.Build();
		Engine.RunFrame(frameTime);
		Scene.newGame.gameObject.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);

		HUDStatusInfo hud = Scene.hud;
		bool showing = false, moved = false;
		int moves = 0;
		gameplayState last = gm.currentState;
		while (gm.currentState != gameplayState.gpGameOver) {
			if (Time.time > maxGameTime) {
				Console.WriteLine("No end after " + maxGameTime + " s of game time.");
				return 1;
			}
			Engine.RunFrame(frameTime);
			// A message appears when the HUD starts its slide in from beginOffset.
			bool nowShowing = hud.tweener.enabled && hud.tweener.transform.localPosition == hud.beginOffset;
			if (nowShowing && !showing)
				Console.WriteLine(Stamp() + Team(gm.activeTeam) + ": " + hud.messageBox.text);
			showing = nowShowing;
			if (last == gameplayState.gpWaitForEndMove && gm.currentState != last)
				moved = true;
			// Printed once every drag of the move (and of any pawn it sent home) is over.
			if (moved && Scene.pawns.All(p => p.CheckDragersQueueState() == dqState.dqsEmpty)) {
				moved = false;
				Console.WriteLine(Stamp() + "move " + ++moves + ": " + Board());
			}
			last = gm.currentState;
		}

		Console.WriteLine(Stamp() + "game over after " + moves + " moves. Ranks:");
		for (int t = 0; t < 4; t++) {
			PlayerRankActivator ra = Scene.endOfGame.rankActivators[t];
			GameObject shown = ra.ranks.FirstOrDefault(r => r.activeSelf);
			Console.WriteLine("  " + Scene.teamNames[t].PadRight(7) + (shown ? shown.name : ra.status.color.r > 0f ? "no place shown" : "off"));
		}
		return 0;
	}

	static string Stamp()
	{
		return "[" + Time.time.ToString("0.0").PadLeft(7) + "s] ";
	}

	static string Team(teamName team)
	{
		int t = Array.IndexOf(Scene.teams, team);
		return t < 0 ? team.ToString() : Scene.teamNames[t];
	}

	// Each team's pawns: B at base, F finished, otherwise the field number in the team's own count.
	static string Board()
	{
		return string.Join(" | ", Enumerable.Range(0, 4).Select(t => Scene.teamNames[t] + " " + string.Join(" ",
			Scene.pawns.Skip(4 * t).Take(4).Select(p => p.GetPawnState() == pionekState.psAtBase ? "B"
				: p.GetPawnState() == pionekState.psFinished ? "F" : p.GetPawnState() == pionekState.psUnused ? "-" : p.fieldNo.ToString()))));
	}
}
