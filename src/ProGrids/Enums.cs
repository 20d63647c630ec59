using UnityEngine;

namespace ProGrids
{
	/**
	 *	Holds a reference to an axis.  None should be treated as an erronous state.
	 */
	public enum Axis
	{
		None	= 0,
		/// <summary>
		/// Each axis is a single bit: 1, 2, 4, 8, 16 and 32.
		/// </summary>
		X 		= 1 << 0,
		Y 		= 1 << 1,
		Z 		= 1 << 2,
		NegX 	= 1 << 3,
		NegY 	= 1 << 4,
		NegZ 	= 1 << 5,
	}
	
	public enum SnapUnit
	{
		Meter = 0,
		Centimeter = 1,
		Millimeter = 2,
		Inch = 3,
		Foot = 4,
		Yard = 5,
		Parsec = 6,
	}
}
