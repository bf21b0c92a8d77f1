// Stand-in for the UnityScript/Boo runtime calls that the game's UnityScript files make
// (Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang.UnityBuiltins): plain arithmetic and string behaviour.
using System;
using System.Globalization;

namespace Boo.Lang
{
	/// <summary>Marks the Boo.Lang namespace that the game's UnityScript files import.</summary>
	public static class Builtins { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>UnityScript's '+': string concatenation when either side is a string, else numeric addition.</summary>
		public static object op_Addition (object lhs, object rhs)
		{
			if (lhs is string || rhs is string) return Convert.ToString (lhs, CultureInfo.InvariantCulture) + Convert.ToString (rhs, CultureInfo.InvariantCulture);
			if (lhs is int a && rhs is int b) return a + b;
			return Convert.ToDouble (lhs, CultureInfo.InvariantCulture) + Convert.ToDouble (rhs, CultureInfo.InvariantCulture);
		}

		public static string op_Addition (string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition (string lhs, int rhs) { return lhs + rhs; }
		public static string op_Addition (int lhs, string rhs) { return lhs + rhs; }

		public static bool EqualityOperator (object lhs, object rhs) { return Equals (lhs, rhs); }
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		/// <summary>UnityScript's parseInt: truncates a number, reads the leading integer of a string.</summary>
		public static int parseInt (float value) { return (int)value; }
		public static int parseInt (double value) { return (int)value; }
		public static int parseInt (int value) { return value; }
		public static int parseInt (string value) { return (int)parseFloat (value); }

		public static float parseFloat (float value) { return value; }
		public static float parseFloat (double value) { return (float)value; }
		public static float parseFloat (int value) { return value; }
		public static float parseFloat (string value)
		{
			float f;
			return float.TryParse (value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
		}
	}
}
