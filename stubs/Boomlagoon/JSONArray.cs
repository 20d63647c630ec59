// Stand-in for the Boomlagoon JSON array type (Boomlagoon.JSON.JSONArray): an ordered list of
// JSON values.
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
	public class JSONArray
	{
		internal readonly List<JSONValue> Values = new List<JSONValue>();

		public int Length
		{
			get { return Values.Count; }
		}

		/// <summary>The value at index; an index out of range throws.</summary>
		public JSONValue this[int index]
		{
			get { return Values[index]; }
		}

		public void Clear()
		{
			Values.Clear();
		}
	}
}
