// Stand-in for the 2D Toolkit text mesh (tk2dTextMesh): holds its text and colour; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	public Color color = Color.white;

	/// <summary>Rebuilds the mesh in the library; here the text is already current, so nothing happens.</summary>
	public void ForceBuild()
	{
	}
}
