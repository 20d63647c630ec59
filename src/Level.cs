/*
 * Fades the screen in from white when this level's flag is set.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public bool fadeFromWhite;

    public void Init()
    {
        if (fadeFromWhite)
        {
            UIManager.instance.FadeWhite(1f, 0f, 3f, 0f);
        }
    }
}
