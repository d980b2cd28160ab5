// Stand-in for Unity's UnityEngine.Time: the engine's clocks, advanced by Engine.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup;
	}
}
