/*
 * Starts the game: Awake registers the singleton, caps the frame rate at 60, copies the screen
 * metrics from Preloader and prepares the gameplay camera and DOTween. Init then loads every
 * Resources asset, loads the English text and initializes each manager in a fixed order, ending
 * with LevelManager. The main menu is added one second later. The cameras and layer masks are
 * exposed for other code to read.
 */
using DG.Tweening;
using UnityEngine;

public class Main : MonoBehaviour
{
    /// <summary>
    /// 32 by 18 and 320 by 180 are both 16:9, and the native width is 10 times the initial width.
    /// </summary>
    public const float HALF_INITIAL_WIDTH = 16;
    public const float INITIAL_WIDTH = 32;
    public const float INITIAL_HEIGHT = 18;
    public const float NATIVE_SCR_WIDTH = 320;
    public const float NATIVE_SCR_HEIGHT = 180;
    public const string PLATFORM_PC = "platformPC";
    public const string PLATFORM_MOBILE = "platformMobile";

    public float screenWidth;
    public float screenHeight;
    public float resolutionRatio;
    public float halfScrWidth, halfScrHeight;
    public float border_x, border_y;

    private static Main _instance;

    [SerializeField]
    private Camera _gameplayCamera;
    [SerializeField]
    private Camera _uiCamera;
    private CameraScript _cameraScript;

    public string platform;

    public LayerMask uiMask;
    public LayerMask objectsMask;
    public LayerMask terrainsMask;
    public LayerMask characterRycastMask;
    public LayerMask characterMask;

    public CameraScript cameraScript
    {
        get { return _cameraScript; }
    }

    public Camera gameplayCamera
    {
        get { return _gameplayCamera; }
    }

    public Camera uiCamera
    {
        get { return _uiCamera; }
    }

    public static Main instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        Application.targetFrameRate = 60;
        platform = PLATFORM_PC;

        // Preloader.instance must already hold these values when this Awake runs.
        halfScrHeight = Preloader.instance.halfScrHeight;
        halfScrWidth = Preloader.instance.halfScrWidth;
        screenHeight = Preloader.instance.screenHeight;
        screenWidth = Preloader.instance.screenWidth;
        resolutionRatio = Preloader.instance.resolutionRatio;
        border_x = Preloader.instance.border_x;
        border_y = Preloader.instance.border_y;

        _cameraScript = _gameplayCamera.GetComponent<CameraScript>();
        _cameraScript.Init();
        DOTween.Init();
        Init();
    }

    /// <summary>
    /// Opens an external page in the system browser through Application.OpenURL; the same holds for
    /// the next two methods.
    /// </summary>
    public void ToTwitter()
    {
        Application.OpenURL("https://www.twitter.com/ExampleGame");
    }

    public void ToIGG()
    {
        Application.OpenURL("https://igg.me/at/example-campaign/x/00000000");
    }

    public void ToSite()
    {
        Application.OpenURL("https://www.game.example/");
    }

    void Init()
    {
        // An empty path loads every asset under Resources folders; the returned array is not kept.
        Resources.LoadAll(string.Empty);
        TextManager.instance.LoadLanguage("en");
        GameobjectCache.instance.Init();
        DataManager.instance.Init();
        ControlsManager.instance.Init();
        SoundManager.instance.Init();
        UIManager.instance.Init();

        LevelManager.instance.Init();
        // Invoke finds the method by its name string, so renaming GoToMenu stops the menu from
        // opening without a compile error.
        Invoke("GoToMenu", 1);
    }

    void GoToMenu()
    {
        UIManager.instance.Add(UIManager.MAIN_MENU);
    }
}
