/*
 * Plays a MovieTexture on this object's renderer, with its audio through a separate AudioSource,
 * and raises OnComplete once when the movie ends by itself. Init must run before Play. Stop clears
 * _playing, so a manual stop does not raise OnComplete.
 */
using UnityEngine;

public class MyVideo : MonoBehaviour
{
    public delegate void CompleteDel();
    public CompleteDel OnComplete;

    [SerializeField]
    private MovieTexture _video;

    [SerializeField]
    private AudioSource _as;

    private bool _playing;

    public void Init()
    {
        GetComponent<Renderer>().material.mainTexture = _video;
        _as.clip = _video.audioClip;

        _playing = false;
    }

    public void Play()
    {
        _playing = true;
        _video.Play();
        _as.Play();
    }

    public void Stop()
    {
        _video.Stop();
        _as.Stop();
        _playing = false;
    }

    private void Update()
    {
        if(!_video.isPlaying && _playing)
        {
            _playing = false;
            if (OnComplete != null)
                OnComplete();
        }
    }
}
