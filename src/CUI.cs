 
/// <summary>
/// Keys for localized UI text.
/// </summary>
public class CUI
{
    /// <summary>
    /// Button captions. Each value is the lookup key for its text, so changing a value changes
    /// which text is found.
    /// </summary>
    public const string BTN_START = "start";
    public const string BTN_OPTIONS = "options";
    public const string BTN_EXIT = "exit";
    public const string BTN_RETURNTOMENU = "returnToMenu";
    public const string BTN_CONTINUE = "continue";
    public const string BTN_CONTROLS = "controls";
    public const string BTN_LEVELS = "levels";

    /// <summary>
    /// Instruction texts. ChapterMenu.SetChapter appends a space and the chapter number to the
    /// INS_CHAPTER text.
    /// </summary>
    public const string INS_TAPTOSTART = "tapToStart";
    public const string INS_CHAPTER = "chapter";


    /// <summary>
    /// Desktop tutorial prompts. Each has a mobile twin below that uses the same suffix with Mobile
    /// inserted after tutorial.
    /// </summary>
    public const string TUT_JUMP = "tutorialJump";
    public const string TUT_DOUBLEJUMP = "tutorialDoubleJump";
    public const string TUT_WALK = "tutorialWalk";
    public const string TUT_CLONE = "tutorialClone";
    public const string TUT_SHOOT = "tutorialShoot";
    public const string TUT_SUICIDE = "tutorialSuicide";
    public const string TUT_SWITCH = "tutorialSwitch";

    /// <summary>
    /// Mobile counterparts of the tutorial keys above, one for each action.
    /// </summary>
    public const string TUT_MOB_JUMP = "tutorialMobileJump";
    public const string TUT_MOB_DOUBLEJUMP = "tutorialMobileDoubleJump";
    public const string TUT_MOB_WALK = "tutorialMobileWalk";
    public const string TUT_MOB_CLONE = "tutorialMobileClone";
    public const string TUT_MOB_SHOOT = "tutorialMobileShoot";
    public const string TUT_MOB_SUICIDE = "tutorialMobileSuicide";
    public const string TUT_MOB_SWITCH = "tutorialMobileSwitch";

    /// <summary>
    /// Hint text key, kept apart from the tutorial groups.
    /// </summary>
    public const string HINT_TANKER_COMPLETE = "hintTankerComplete";
}
