/*
 * Boot object that becomes the static instance, survives scene loads and computes screen metrics
 * once in Start. It then switches to the monitor's full-screen resolution and starts loading scene
 * 1 asynchronously. The metrics are read before SetResolution, so they describe the startup size.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;
 
public class Preloader : MonoBehaviour
{
    public const float HALF_INITIAL_WIDTH = 16f;
    public const float INITIAL_WIDTH = 32f; 
    public const float INITIAL_HEIGHT = 18f;

    public const float NATIVE_SCR_WIDTH = 320f;
    public const float NATIVE_SCR_HEIGHT = 180f;

    public static Preloader instance => _instance;
    private static Preloader _instance;

    public float screenWidth;
    public float screenHeight;

    public float resolutionRatio;

    public float halfScrWidth;
    public float halfScrHeight;

    public float border_x;
    public float border_y;

    [SerializeField]
    private tk2dCamera _menuCamera;

    public tk2dCamera menuCamera => _menuCamera;

    private void Start()
    {
        _instance = this;

        DontDestroyOnLoad(gameObject);

        this.halfScrHeight = Screen.height * 0.5f;
        this.halfScrWidth = Screen.width * 0.5f;
        // Maps pixels to the 320-wide native size. At 1920 by 1080 the ratio is 1/6, which gives a
        // screenWidth of 32 and a screenHeight of 18.
        resolutionRatio = Preloader.NATIVE_SCR_WIDTH / Screen.width;
        border_x = Preloader.HALF_INITIAL_WIDTH;
        border_y = 9f;
        this.screenWidth = Screen.width * this.resolutionRatio * 0.1f;
        this.screenHeight = Screen.height * this.resolutionRatio * 0.1f;

        Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        
        SceneManager.LoadSceneAsync(1);
    }

}
