/*
 * Trigger entity that plays its clip through SoundManager, with its loop flag and volume, only the
 * first time a character enters. Destroy stops the clip and drops the reference.
 */
using UnityEngine;

public class Sound : Entity
{
    [SerializeField]
    private AudioClip _audioClip;

    [SerializeField]
    private bool _loop;

    private bool _played;

    [SerializeField]
    private float _volume = 1f;

    public override void Init()
    {
        base.Init();
    }

    public override void OnCharacterEnter(ICharacter character)
    {
        if (!_played)
        {
            _played = true;

            SoundManager.instance.Play(_audioClip, _loop, this._volume);
        }
    }

    public override void Destroy()
    {
        SoundManager.instance.Stop(_audioClip);
        _audioClip = null;
        base.Destroy();
    }
}
