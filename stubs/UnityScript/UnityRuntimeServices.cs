// Stand-in for UnityScript.Lang.UnityRuntimeServices (the runtime of Unity's UnityScript compiler):
// what compiled `for (x in collection)` loops call.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// The enumerator of a collection (an enumerator passed in is used as it is).
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj is IEnumerable e) return e.GetEnumerator();
			if (obj is IEnumerator it) return it;
			if (obj == null) throw new NullReferenceException("Cannot iterate over null.");
			throw new InvalidCastException(obj.GetType() + " is not enumerable.");
		}

		// UnityScript calls this after a loop body may have changed the loop variable, so that a
		// changed value-type element can be stored back into the collection. The loops here run over
		// reference elements (changes are made on the objects themselves), and a plain IEnumerator
		// offers no way to store, so this does nothing.
		public static void Update(IEnumerator e, object newValue)
		{
		}
	}
}
