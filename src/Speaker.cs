/*
 * Shows text lines with optional voice clips once, on Play or when a character enters, then raises
 * Completed and hides the text. Init loads the lines for an id taken from the object name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Speaker : Entity
{
  public delegate void CompleteDel();
  [SerializeField] private List<AudioClip> _audioClips;
  [SerializeField] private float _interval = 1f;
  [SerializeField] private bool _loop;

  private int _id;
  private List<string> _lines;
  private bool _played;

  public CompleteDel Completed;
  

  public override void Init()
  {
    // Everything after the seventh character of the object name must parse as an integer, or
    // int.Parse throws.
    _id = int.Parse(gameObject.name.Substring(7));
    _lines = TextManager.instance.GetLines(_id);
    base.Init();
  }

  public void Play()
  {
    if (!_played)
    {
      _played = true;
      StartCoroutine(DoPlay());
    }
  }

  IEnumerator DoPlay()
  {
    int line = 0;
    while (line < _lines.Count)
    {
      // Line i pairs with clip i; a line without its clip shows for 3 s.
      bool audioExists = _audioClips != null && line < _audioClips.Count;
      UIManager.instance.guiMenu.ShowText(_lines[line]);
      line++;
      if (audioExists)
      {
        SoundManager.instance.Play(_audioClips[line - 1], false, 1f, 2);

        // With two lines, 4 s clips and a 1 s interval, the first line shows for 5 s and the last
        // for 4 s before Completed fires.
        if (line < _lines.Count)
        {
          yield return new WaitForSeconds(_audioClips[line - 1].length + _interval);
        } else if (!_loop)
        {
          yield return new WaitForSeconds(_audioClips[line - 1].length);
        } else
        {
          // With _loop set and a clip on the last line, playback restarts from the first line and
          // Completed is never raised.
          line = 0;
          yield return new WaitForSeconds(_audioClips[_lines.Count - 1].length + _interval);
        }
        
      } else
      {
        yield return new WaitForSeconds(3f);
      }
    }

    if (Completed != null) Completed();
    UIManager.instance.guiMenu.HideText();
  }

  public override void OnCharacterEnter(ICharacter character)
  {
    if (!_played)
    {
      _played = true;
      StartCoroutine(DoPlay());
    }
  }

  public override void Destroy()
  {
    if (_audioClips != null)
    {
      _audioClips.Clear();
      _audioClips = null;
    }
    _lines = null;
    base.Destroy();
  }
}
