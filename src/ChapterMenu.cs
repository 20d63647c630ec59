/*
 * Shows a chapter title card that beeps when enabled and closes itself three seconds later through
 * Invoke. Closing removes and destroys the menu through UIManager. Destroy raises
 * OnChapterMenuEnded before the base teardown runs.
 */
using UnityEngine;

public class ChapterMenu : Menu
{
    public delegate void ChapterMenuEnded();
    public event ChapterMenuEnded OnChapterMenuEnded;

    [SerializeField]
    private tk2dTextMesh _txt;


    private void Awake()
    {
        this._id = UIManager.CHAPTER_MENU;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SoundManager.instance.Play(SoundManager.instance.chapterBeep);

        base.Invoke("Close", 3f);
    }

    private void Close()
    {
        Remove();
        Destroy();
    }
    

    public override void Destroy()
    {
        if (OnChapterMenuEnded != null)
            this.OnChapterMenuEnded();

        base.Destroy();
    }

    public void SetChapter(int chapter)
    {
        // For chapter 2 this gives the localized chapter word, a space, then "2".
        this._txt.text = TextManager.instance.GetUIName(CUI.INS_CHAPTER) + " " + chapter.ToString();
    }
}
