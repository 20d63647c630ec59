using UnityEngine;

/// <summary>
/// Counts the walkable and head triggers currently overlapping; the character counts as grounded
/// while the count is above zero, and land and fall fire only on the 0→1 and 1→0 transitions.
/// </summary>
public class GroundSensor : MonoBehaviour
{
    private int _walkable;           /// Counter of total current walkable colliding objects

    private ICharacter _character; /// Reference to the object who uses this sensor

    /// <summary>
    /// Sets character. it must be done because it manages the "lateJump" and "doubleJump" functionality
    /// </summary>
    /// <param name="character"></param>
    public void SetCharacter(ICharacter character)
    {
        // Must be called before any trigger fires, since both trigger handlers dereference the
        // character.
        _character = character;
    }

    /// <summary>
    /// Check if the character has enter in a walkable zone
    /// </summary>
    /// <param name="collider"></param>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == CTags.WALKABLE)
        {
            _walkable++;

            // Only the first surface triggers landing; touching a second one while already
            // grounded does not restore jumps or call Land again.
            if (_walkable == 1)
            {
                _character.lateJump = true;  // Allow a jump when the character falls to a platform
                _character.doubleJump = true; // Allow the double jump

                _character.behavior.state.Land(); // Change the state to Land
            }
        }
        else if (collider.tag == CTags.CHARACTER_TOP)
        {
            _walkable++;

            // The counter rises even when moving upward, so a later exit stays balanced; only
            // landing and pushing need a downward or zero vertical speed.
            if (_character.legs.velocity.y <= 0)
            {
                if (_walkable == 1)
                {
                    _character.lateJump = true;  // Allow a jump when the character falls to a platform
                    _character.doubleJump = true; // Allow the double jump

                    _character.behavior.state.Land(); // Change the state to Land
                }

                CharacterTop characterTop = collider.gameObject.GetComponent<CharacterTop>();
                if (characterTop != null)
                {
                    // Trigger the "Push" state on the other character
                    characterTop.character.behavior.state.Push();
                }
            }
        }
    }

    /// <summary>
    /// Check if the character is no longer in a walkable zone
    /// </summary>
    /// <param name="collider"></param>
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == CTags.WALKABLE)
        {
            _walkable--;

            if (_walkable == 0)
            {
                _character.AllowLateJump();
                _character.behavior.state.Fall(); // Change the state to Fall
            }
        }
        else if (collider.tag == CTags.CHARACTER_TOP)
        {
            _walkable--;

            if (_walkable == 0)
            {
                _character.AllowLateJump();
                _character.behavior.state.Fall(); // Change the state to Fall
            }

            // Exiting a head always calls UnPush, even when entry happened while rising and Push
            // was never called.
            CharacterTop characterTop = collider.gameObject.GetComponent<CharacterTop>();
            if (characterTop != null)
            {
                // Trigger the "UnPush" state on the other character
                characterTop.character.behavior.state.UnPush();
            }
        }
    }

    /// <summary>
    /// Clears the count without calling Fall or UnPush, so the state machine must be set
    /// separately.
    /// </summary>
    public void Reset()
    {
        _walkable = 0;
    }

    /// <summary>
    /// Check if the character is on the ground
    /// </summary>
    public bool onGround
    {
        get { return _walkable > 0; }
    }

    public ICharacter character
    {
        get { return _character; }
    }
}
