/*
 * Small corner marker. Show picks an unlocked or locked sprite from the flag it is given, and Hide
 * deactivates the marker.
 */
using UnityEngine;

public class OriginalIcon : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite _sprite;
    [SerializeField]
    private tk2dTextMesh _text;

    public void Show(bool original)
    {
        gameObject.SetActive(true);
        _sprite.SetSprite(original == true ? "dna" : "dna_locked");

        // Pinned to the top-left corner: half the screen width left of centre and 5 units below
        // the top edge. For example, width 64 and height 36 give (-32, 13).
        transform.localPosition = new Vector2(-Main.instance.screenWidth * 0.5f, Main.instance.screenHeight * 0.5f - 5.0f);
    }

    public void Hide()
    {
        transform.localPosition = new Vector2(-Main.instance.screenWidth * 0.5f, Main.instance.screenHeight * 0.5f - 5.0f);
        gameObject.SetActive(false);
    }
}
