/*
 * Keyboard tutorial prompt that shows two keys for an action: its main binding and the one bound
 * under the action name plus "Alternative". Show sizes each key sprite through IsLong, sets the
 * key labels and the text keyed "tutorial_<type>_Keyboard", and then animates everything over 0.25
 * seconds. The keys slide apart, the text rises and the whole prompt scales in from zero.
 */
using DG.Tweening;
using UnityEngine;
using Rewired;

public class TutorialKeyboard : MonoBehaviour
{
	[SerializeField] private tk2dSprite _button;
	[SerializeField] private tk2dSprite _buttonAlternative;
	[SerializeField] private tk2dTextMesh _txt;
	[SerializeField] private tk2dTextMesh _buttonTxt;
	[SerializeField] private tk2dTextMesh _buttonAlternativeTxt;
	
	public void Show(string type)
	{
		SoundManager.instance.Play(SoundManager.instance.notification);
		
		_txt.gameObject.SetActive(true);
		_button.gameObject.SetActive(true);
		_buttonTxt.gameObject.SetActive(true);
		
		// keys
		KeyCode key = ControlsManager.instance.GetKeyCodeForAction(type);
		string keyText = key.ToString();
		
		// The alternative binding is looked up under the action name with "Alternative" appended,
		// so type "X" reads "XAlternative".
		KeyCode keyAlternative = ControlsManager.instance.GetKeyCodeForAction(type + "Alternative");
		string keyAlternativeText = keyAlternative.ToString();
		
		_button.SetSprite(IsLong(key) == true ? "key_long" : "key_normal");
		_buttonAlternative.SetSprite(IsLong(keyAlternative) == true ? "key_long" : "key_normal");
		
		_buttonTxt.text = keyText;
		_buttonAlternativeTxt.text = keyAlternativeText;
		
		_txt.text = TextManager.instance.GetTutorial("tutorial_" + type + "_Keyboard");
		
		// Keys start on either side of centre, further out for wide sprites: 1.9 for a long key
		// and 0.55 for a normal one, mirrored to negative for the alternative.
		_button.transform.localPosition = new Vector3(IsLong(key) == true ? 1.9f : 0.55f, 0, 0);
		_buttonAlternative.transform.localPosition = new Vector3(IsLong(keyAlternative) == true ? -1.9f : -0.55f, 0 , 0);
		
		// The keys then slide outward to 2.5 or 1.1, so the pair spreads apart while the prompt
		// grows.
		_button.gameObject.transform.DOLocalMoveX(IsLong(key) == true ? 2.5f : 1.1f, 0.25f, false);
		_buttonAlternative.gameObject.transform.DOLocalMoveX(IsLong(keyAlternative) == true ? -2.5f : -1.1f, 0.25f, false);
		
		// Tweens the text to local y = 1 while the keys spread.
		_txt.gameObject.transform.DOLocalMoveY(1, 0.25f, false);
		
		transform.localScale = Vector3.zero;
		
		transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
	}
	
	/// <summary>
	/// Uses the same fifteen wide keys as ActionPopup.IsLong.
	/// </summary>
	private bool IsLong(KeyCode key)
	{
		bool isLong = false;
		
		if(key == KeyCode.Space || key == KeyCode.LeftShift || key == KeyCode.RightShift || key == KeyCode.KeypadEnter || key == KeyCode.Return || key == KeyCode.CapsLock || key == KeyCode.Tab || key == KeyCode.LeftControl || key == KeyCode.RightControl || key == KeyCode.Escape || key == KeyCode.Backspace || key == KeyCode.UpArrow || key == KeyCode.DownArrow || key == KeyCode.LeftArrow || key == KeyCode.RightArrow)
		{
			isLong = true;
		}
		
		return isLong;
	}
}
