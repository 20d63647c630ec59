// Stand-in for the 2D Toolkit sprite components (tk2dBaseSprite, tk2dSprite): a sprite holds a
// colour, a sprite name and a sorting order; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>Tint; the callers fade sprites through its alpha.</summary>
	public Color color = Color.white;

	/// <summary>Name of the sprite last set with SetSprite (null until then).</summary>
	public string spriteName;

	public int SortingOrder;

	/// <summary>Swaps the sprite by name; the name is only stored.</summary>
	public void SetSprite(string name)
	{
		spriteName = name;
	}

	/// <summary>Local bounds of a blank placeholder sprite: size (1, 1, 0) centred at zero.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
