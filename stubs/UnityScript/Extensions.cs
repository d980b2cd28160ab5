// Stand-in for UnityScript.Lang.Extensions (the runtime of Unity's UnityScript compiler): what
// compiled UnityScript calls for `array.length`.
using System;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(Array a)
		{
			return a.Length;
		}
	}
}
