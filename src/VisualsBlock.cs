/*
 * Visuals options screen that toggles fullscreen and cycles through a serialized list of
 * resolutions. The resolution button is optional.
 */
using GardeVo;
using UnityEngine;
using System.Collections.Generic;

public class VisualsBlock : MenuBlock
{
	[SerializeField]
	private Button _fullscreen;
	[SerializeField]
	private Button _resolution;
	[SerializeField]
	private List<Vector2> _resolutionsList;
	[SerializeField]
	private Button _back;

	private int _currentResolutionNum;

	public override void Init()
	{
		base.Init();
		_fullscreen.OnClick += OnFullscreen;
		_back.OnClick += Back;
		if (_resolution != null)
		{
			_resolution.OnClick += OnResolution;
		}
	}

	private void OnFullscreen(GardeVo.Button button)
	{
		if (!Screen.fullScreen)
		{
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		}else
		{
			// Leaving fullscreen always drops to a fixed 960 by 540 window.
			Screen.SetResolution(960, 540, false);
		}
	}

	private void OnResolution(GardeVo.Button button)
	{
		// The index advances before use and wraps at the end. With three entries it goes 1, 2, 0,
		// so the first click applies entry 1, not 0. The fullscreen state is kept.
		if (++_currentResolutionNum == _resolutionsList.Count)
		{
			_currentResolutionNum = 0;
		}
		Screen.SetResolution((int)_resolutionsList[_currentResolutionNum].x, (int)_resolutionsList[_currentResolutionNum].y, Screen.fullScreen);
	}
}
