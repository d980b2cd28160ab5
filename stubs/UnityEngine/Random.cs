// Stand-in for Unity's UnityEngine.Random: the engine's random numbers, from one reseedable generator.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random rng = new System.Random((int)DateTime.Now.Ticks);

		// Reseeds the generator so a run can be repeated exactly.
		public static void InitState(int seed) { rng = new System.Random(seed); }

		// Integer in [min, max); min itself when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return rng.Next(min, max);
		}

		// Float in [min, max], both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// Float in [0, 1], both ends included.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		// Uniform random point inside (or on) the sphere of radius 1.
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
