// Stand-in for the UnityScript runtime's Boo.Lang.Runtime.RuntimeServices: the late-bound equality, unboxing, coercion and string addition the decompiled game calls.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Numbers (any boxed primitive number or enum) compare by value, so a boxed ActionType
		// equals the same int; two nulls are equal, null and a value are not; anything else uses Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs == null || rhs == null) return false;
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				if (IsIntegral(lhs) && IsIntegral(rhs)) return ToDecimal(lhs) == ToDecimal(rhs);
				return ToDouble(lhs) == ToDouble(rhs);
			}
			return lhs.Equals(rhs);
		}

		// Any boxed number or enum; fractions are truncated toward zero, as a cast does.
		public static int UnboxInt32(object value)
		{
			if (value is int i) return i;
			if (value == null) throw new NullReferenceException("UnboxInt32: null");
			if (IsIntegral(value)) return checked((int)ToDecimal(value));
			if (IsNumber(value)) return checked((int)ToDouble(value));
			throw new InvalidCastException("UnboxInt32: " + value.GetType().FullName);
		}

		public static float UnboxSingle(object value)
		{
			if (value is float f) return f;
			if (value == null) throw new NullReferenceException("UnboxSingle: null");
			if (IsNumber(value)) return (float)ToDouble(value);
			throw new InvalidCastException("UnboxSingle: " + value.GetType().FullName);
		}

		// The game coerces to string, JSONObject, CostumeItem and PurchasedItem: null stays null, a
		// value already of the type is returned as it is, anything becomes a string through its text.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot coerce " + value.GetType().FullName + " to " + toType.FullName);
		}

		// Every call site adds two strings (URL pieces, log text).
		public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }

		static bool IsIntegral(object o)
		{
			if (o is Enum) return true;
			switch (Type.GetTypeCode(o.GetType()))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: return true;
				default: return false;
			}
		}

		static bool IsNumber(object o)
		{
			if (IsIntegral(o)) return true;
			TypeCode c = Type.GetTypeCode(o.GetType());
			return c == TypeCode.Single || c == TypeCode.Double || c == TypeCode.Decimal;
		}

		static decimal ToDecimal(object o) { return ((IConvertible)o).ToDecimal(CultureInfo.InvariantCulture); }
		static double ToDouble(object o) { return ((IConvertible)o).ToDouble(CultureInfo.InvariantCulture); }
	}
}
