/*
 * Counter label drawn as current and "/total". UpdateText also hides the whole bar when the total
 * is the string "0".
 */
using UnityEngine;

public class GuiBar : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh _currentTxt;
    [SerializeField]
    private tk2dTextMesh _totalTxt;

    public tk2dTextMesh currentTxt
    {
        get
        {
            return _currentTxt;
        }
    }

    public tk2dTextMesh totalTxt
    {
        get
        {
            return _totalTxt;
        }
    }

    public void UpdateText(string current, string total)
    {
        // This is a string comparison, so only exactly "0" hides the bar, while "00" keeps it
        // shown.
        gameObject.SetActive(total != "0");

        _currentTxt.text = current;
        _totalTxt.text = "/" + total;

        // ForceBuild rebuilds the tk2d meshes right away, so the new text shows this frame.
        _currentTxt.ForceBuild();
        _totalTxt.ForceBuild();
    }
}
