namespace Boomlagoon.JSON {
///	<summary>
/// Describes the types a JSONValue can have.
///	</summary>

	public enum JSONValueType {
		/// <summary>
		/// Implicit values 0 to 5 follow declaration order, so reordering changes them.
		/// </summary>
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}
}
