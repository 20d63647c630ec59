// Stand-in for the 2D Toolkit sprite animation (tk2dSpriteAnimationClip, tk2dSpriteAnimator):
// named clips (frame count, frame rate, loop flag) advanced each frame in scaled time, with a
// completion callback when a clip that does not loop ends. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public string name;
	/// <summary>Number of frames in the clip.</summary>
	public int frames;
	/// <summary>Frames per second.</summary>
	public float fps;
	public bool loop;

	public tk2dSpriteAnimationClip()
	{
	}

	public tk2dSpriteAnimationClip(string name, int frames, float fps, bool loop)
	{
		this.name = name;
		this.frames = frames;
		this.fps = fps;
		this.loop = loop;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>The clips this animator can play, looked up by name (set by prefab code).</summary>
	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();

	/// <summary>
	/// Called once with (this, clip) when a clip that does not loop reaches its end. A plain
	/// field so that callers can assign it with = as well as += and -=.
	/// </summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	private tk2dSpriteAnimationClip _clip;
	private bool _playing;
	// Position in the clip, counted in frames (fractional while between frames).
	private double _position;
	// Slack for float time steps, so that e.g. 15 steps of 0.02 s at 10 fps reach frame 3.
	private const double Epsilon = 1e-4;

	/// <summary>The clip last played; kept after Stop and after the clip completes.</summary>
	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return _clip; }
	}

	/// <summary>Plays the named clip from its first frame; does nothing if it is already playing.</summary>
	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = Find(name);
		if (clip == null)
		{
			return;
		}
		if (clip == _clip && _playing)
		{
			return;
		}
		Begin(clip, 0);
	}

	/// <summary>Plays the named clip from the given frame, restarting it if it is already playing.</summary>
	public void PlayFromFrame(string name, int frame)
	{
		tk2dSpriteAnimationClip clip = Find(name);
		if (clip == null)
		{
			return;
		}
		Begin(clip, frame);
	}

	/// <summary>Replays the current clip (or the first clip when none was played) from the given frame.</summary>
	public void PlayFromFrame(int frame)
	{
		tk2dSpriteAnimationClip clip = _clip;
		if (clip == null && clips != null && clips.Count > 0)
		{
			clip = clips[0];
		}
		if (clip == null)
		{
			Debug.Log("tk2dSpriteAnimator on " + name + ": no clip to play");
			return;
		}
		Begin(clip, frame);
	}

	/// <summary>Stops on the current frame; CurrentClip is kept.</summary>
	public void Stop()
	{
		_playing = false;
	}

	/// <summary>Shows the given frame of the current clip; playing or stopped stays as it was.</summary>
	public void SetFrame(int frame)
	{
		if (_clip == null)
		{
			return;
		}
		_position = ClampFrame(_clip, frame);
	}

	private void Update()
	{
		if (!_playing || _clip == null || _clip.frames <= 0 || _clip.fps <= 0f)
		{
			return;
		}
		_position += Time.deltaTime * _clip.fps;
		if (_position + Epsilon < _clip.frames)
		{
			return;
		}
		if (_clip.loop)
		{
			_position -= _clip.frames * Math.Floor((_position + Epsilon) / _clip.frames);
			if (_position < 0)
			{
				_position = 0;
			}
			return;
		}
		tk2dSpriteAnimationClip done = _clip;
		_position = _clip.frames - 1;
		_playing = false;
		Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> completed = AnimationCompleted;
		if (completed != null)
		{
			completed(this, done);
		}
	}

	private void Begin(tk2dSpriteAnimationClip clip, int frame)
	{
		_clip = clip;
		_position = ClampFrame(clip, frame);
		_playing = true;
	}

	private tk2dSpriteAnimationClip Find(string clipName)
	{
		if (clips != null)
		{
			foreach (tk2dSpriteAnimationClip clip in clips)
			{
				if (clip != null && clip.name == clipName)
				{
					return clip;
				}
			}
		}
		Debug.Log("tk2dSpriteAnimator on " + name + ": no clip named \"" + clipName + "\"");
		return null;
	}

	// A looping clip wraps the frame index; one that does not loop clamps it to its range.
	private static int ClampFrame(tk2dSpriteAnimationClip clip, int frame)
	{
		if (clip == null || clip.frames <= 0 || frame < 0)
		{
			return 0;
		}
		if (frame < clip.frames)
		{
			return frame;
		}
		return clip.loop ? frame % clip.frames : clip.frames - 1;
	}
}
