/*
 * Shows a progress string, set through a write-only property, on its text mesh.
 */
using UnityEngine;

public class QuestIcon : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh _text;

	public string progress
	{
		set
		{
			_text.text = value;
		}
	}
}
