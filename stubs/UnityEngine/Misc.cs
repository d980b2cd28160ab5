// Stand-ins for Unity's Screen, SleepTimeout, Application, Input and Debug, whose answers come
// from the host (Engine), and for the attributes and enums that the scripts name.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280, height = 720, sleepTimeout;
		/// <summary>
		/// Takes effect at once and only stores the numbers, unlike Unity, which applies a new
		/// resolution when the current frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
	}
}
