/*
 * Maps Rewired action names to the integer action IDs used to query input. The ActionIdFieldInfo
 * attribute groups them into Gameplay and UI categories, and each Gameplay action has an
 * Alternative twin with its own ID. Callers pass these constants to Rewired queries such as
 * GetButtonDown, so changing a value makes every caller read a different action. The IDs are not
 * sequential, so none can be derived from another's position.
 */
using Rewired.Dev;

/// <summary>
/// Class RewiredActions.
/// </summary>
public static class RewiredActions
{
    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "MoveLeft")]
    public const int Gameplay_MoveLeft = 7;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "MoveRight")]
    public const int Gameplay_MoveRight = 20;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "Jump")]
    public const int Gameplay_Jump = 13;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "Shoot")]
    public const int Gameplay_Shoot = 14;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "Clone")]
    public const int Gameplay_Clone = 15;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "Switch")]
    public const int Gameplay_Switch = 16;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "Action")]
    public const int Gameplay_Action = 18;

    /// <summary>
    /// The Alternative IDs run from 38 to 44, in the same order as the primary Gameplay actions
    /// above.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "MoveLeftAlternative")]
    public const int Gameplay_MoveLeftAlternative = 38;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "MoveRightAlternative")]
    public const int Gameplay_MoveRightAlternative = 39;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "JumpAlternative")]
    public const int Gameplay_JumpAlternative = 40;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "ShootAlternative")]
    public const int Gameplay_ShootAlternative = 41;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "CloneAlternative")]
    public const int Gameplay_CloneAlternative = 42;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "SwitchAlternative")]
    public const int Gameplay_SwitchAlternative = 43;

    [ActionIdFieldInfo(categoryName = "Gameplay", friendlyName = "ActionAlternative")]
    public const int Gameplay_ActionAlternative = 44;

    /// <summary>
    /// MenuBlock.Step polls these: ScrollUp and ScrollDown move through the button list, Select
    /// activates the current button, and Cancel or Menu triggers Exit.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "UI", friendlyName = "ScrollUp")]
    public const int UI_ScrollUp = 24;

    [ActionIdFieldInfo(categoryName = "UI", friendlyName = "ScrollDown")]
    public const int UI_ScrollDown = 9;

    [ActionIdFieldInfo(categoryName = "UI", friendlyName = "Select")]
    public const int UI_Select = 10;

    [ActionIdFieldInfo(categoryName = "UI", friendlyName = "Cancel")]
    public const int UI_Cancel = 11;

    [ActionIdFieldInfo(categoryName = "UI", friendlyName = "Menu")]
    public const int UI_Menu = 21;
}
