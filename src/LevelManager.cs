/*
 * Loads level prefabs by index, hands them to Gameplay and tears them down again. Restart and Next
 * first destroy the current level. After a one-second Invoke they load the same or the following
 * index, carrying the checkpoint and capsule count through DataManager's temp values. Once
 * Gameplay reports that loading has finished, OnGameplayLoad puts up the gameplay menu and turns
 * the input maps back on.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class LevelManager : MonoBehaviour
{
	[SerializeField] private List<GameObject> _levels;
	[SerializeField] private Gameplay _gameplay;
	/// <summary>
	/// Indexed by level number alongside _levels, so it needs at least as many entries.
	/// </summary>
	[SerializeField] private List<Color> _bgColors;
	
	private GameObject _level;
	
	private int _levelNum;
	
	private static LevelManager _instance;
	
	public int maxLevels = 20;
	
	private void Awake()
	{
		_instance = this;
	}
	
	public void Init()
	{
		_gameplay.Init();
		_gameplay.OnLoad += OnGameplayLoad;
	}
	
	public void Destroy()
	{
		Main.instance.gameplayCamera.backgroundColor = Color.black;
		DOTween.KillAll();
		
		SoundManager.instance.StopAllSounds();
		SoundManager.instance.Clear();
		UIManager.instance.DestroyAll();
		
		_gameplay.Destroy();
		Destroy(_level);
		_level = null;
		
		_gameplay.Resume();
		// Resetting the time scale also lets the one-second Invoke in Restart and Next run, since
		// Invoke counts scaled time.
		Time.timeScale = 1;
		
		UIManager.instance.ResetFades();
	}
	
	public void Restart()
	{
		GoogleAnalyticsManager.instance.googleAnalytics.LogEvent("Gameplay", "Restart", string.Empty, 1);
		Destroy();
		Invoke("ToRestart", 1f);
	}
	
	private void ToRestart()
	{
		LoadGameplay(_levelNum, DataManager.instance.TempCheckpoint, DataManager.instance.TempCapsules);
	}
	
	public void Next()
	{
		DataManager.instance.TempCheckpoint = Vector3.zero;
		// Capsules carry over to the next level, while the checkpoint starts empty.
		DataManager.instance.TempCapsules = _gameplay.player.character.gun.capsules;
		Destroy();
		// Only raises the saved progress: finishing index 4 with 4 saved stores 5, while replaying
		// index 2 leaves the saved value unchanged.
		if (DataManager.instance.LastCompletedLevelNum < _levelNum+1)
		{
			DataManager.instance.LastCompletedLevelNum = _levelNum+1;
			DataManager.instance.Save();
		}
		Invoke("ToNext", 1f);
	}
	
	private void ToNext()
	{
		LoadGameplay(_levelNum + 1, Vector3.zero, DataManager.instance.TempCapsules);
	}
	
	private void OnGameplayLoad()
	{
		UIManager.instance.DestroyAll();
		UIManager.instance.Add(UIManager.GUI_MENU);
		ControlsManager.instance.ToGameplay();
		_gameplay.Resume();
		Time.timeScale = 1;
	}
	
	public void Load(int num)
	{
		UIManager.instance.DestroyAll();
		DataManager.instance.ResetTempValues();
		// -1 capsules and a zero checkpoint are passed as the fresh-start values.
		LoadGameplay(num, Vector3.zero, -1);
	}
	
	private void LoadGameplay(int num, Vector3 checkpoint, int capsules = -1)
	{
		// An index past the last prefab ends the game with the game over menu instead of loading a
		// level.
		if (num < _levels.Count)
		{
			Main.instance.gameplayCamera.backgroundColor = _bgColors[num];
			
			GoogleAnalyticsManager.instance.googleAnalytics.LogEvent("Gameplay", "LoadLevel", string.Empty, num);
			_levelNum = num;
			_level = Instantiate(_levels[_levelNum]);
			_gameplay.Load(_level, checkpoint, capsules);
		}
		else
		{
			GoogleAnalyticsManager.instance.googleAnalytics.LogEvent("Gameplay", "GameOver", string.Empty, 1);
			UIManager.instance.Add(UIManager.GAME_OVER_MENU);
		}
	}
	
	public static LevelManager instance
	{
		get { return _instance; }
	}
	
	public int levelNum
	{
		get { return _levelNum; }
	}
	
	public GameObject level
	{
		get { return _level; }
	}
}
