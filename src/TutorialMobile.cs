/*
 * Mobile tutorial prompt. Show plays a notification and displays an image sprite and a text, both
 * keyed "tutorial_<type>_Mobile", with no animation.
 */
using UnityEngine;

public class TutorialMobile : MonoBehaviour
{
	[SerializeField] private tk2dSprite _image;
	[SerializeField] private tk2dTextMesh _txt;
	
	public void Show(string type)
	{
		SoundManager.instance.Play(SoundManager.instance.notification);
		
		_txt.gameObject.SetActive(true);
		_image.gameObject.SetActive(true);
		
		_image.SetSprite("tutorial_" + type + "_Mobile");
		_txt.text = TextManager.instance.GetTutorial("tutorial_" + type + "_Mobile");
	}
}
