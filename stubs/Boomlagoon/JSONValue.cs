// Stand-in for the Boomlagoon JSON value type (Boomlagoon.JSON.JSONValue): one JSON value of the
// kinds listed by JSONValueType (declared in src), built through implicit conversions.
namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		internal readonly JSONValueType Type;
		internal readonly double Number;
		internal readonly bool Boolean;
		internal readonly JSONObject Obj;

		/// <summary>The string held, or null when this is not a string.</summary>
		public string Str { get; }

		/// <summary>The array held, or null when this is not an array.</summary>
		public JSONArray Array { get; }

		private JSONValue(JSONValueType type, string str, double number, bool boolean, JSONObject obj, JSONArray array)
		{
			Type = type;
			Str = str;
			Number = number;
			Boolean = boolean;
			Obj = obj;
			Array = array;
		}

		internal static readonly JSONValue Null = new JSONValue(JSONValueType.Null, null, 0, false, null, null);

		public static implicit operator JSONValue(string str)
		{
			return str == null ? Null : new JSONValue(JSONValueType.String, str, 0, false, null, null);
		}

		public static implicit operator JSONValue(bool boolean)
		{
			return new JSONValue(JSONValueType.Boolean, null, 0, boolean, null, null);
		}

		public static implicit operator JSONValue(double number)
		{
			return new JSONValue(JSONValueType.Number, null, number, false, null, null);
		}

		public static implicit operator JSONValue(JSONObject obj)
		{
			return obj == null ? Null : new JSONValue(JSONValueType.Object, null, 0, false, obj, null);
		}

		public static implicit operator JSONValue(JSONArray array)
		{
			return array == null ? Null : new JSONValue(JSONValueType.Array, null, 0, false, null, array);
		}
	}
}
