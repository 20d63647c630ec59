/*
 * Holds the ICharacter passed to SetCharacter, null until that is called, and returns it from
 * character.
 */
using UnityEngine;

public class CharacterTop : MonoBehaviour {
  private ICharacter _character;

  public void SetCharacter(ICharacter character) {
    _character = character;
  }

  public ICharacter character {
    get {
      return _character;
    }
  }
}
