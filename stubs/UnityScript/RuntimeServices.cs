// Stand-in for Boo.Lang.Runtime.RuntimeServices (the runtime behind Unity's UnityScript/Boo
// compilers): the conversions and operators that compiled UnityScript calls.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// value as toType: itself when it already is one (null stays null), else a conversion of an
		// IConvertible (numbers, strings, enums); anything else throws InvalidCastException.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible)
			{
				if (toType.IsEnum) return Enum.ToObject(toType, Convert.ChangeType(value, Enum.GetUnderlyingType(toType), CultureInfo.InvariantCulture));
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			}
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType + ".");
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}
	}
}
