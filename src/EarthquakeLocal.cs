/*
 * Trigger zone that fires a local earthquake once, on the first character to enter, and then
 * notifies any OnTrigger listener. Shake plays the quake sound, shakes the camera by _magnitude,
 * flickers a black overlay and plays every dust effect in the list. Shake is public, so other code
 * can also call it directly.
 */
using UnityEngine;

public class EarthquakeLocal : Entity
{
    [SerializeField]
    private float _magnitude;

    public delegate void OnTriggerDel();
    public OnTriggerDel OnTrigger;
    [SerializeField]
    private System.Collections.Generic.List<EarthquakeDust> _dust;

    private bool _triggered;

    public override void OnCharacterEnter(ICharacter character)
    {
        if (!_triggered)
        {
            _triggered = true;
            Shake();
            // Runs only on the first entry, after the shake has started.
            if (OnTrigger != null)
            {
                OnTrigger();
            }
        }
        base.OnCharacterEnter(character);
    }

    public void Shake()
    {
        SoundManager.instance.Play(SoundManager.instance.earthQuake, false, 1f, 32);
        Main.instance.cameraScript.Shake(_magnitude);
        // The fourth argument steps by 0.2, matching the 0.2 third argument, so the four calls
        // chain into two pulses between 0 and 0.5 over 0.8 s.
        UIManager.instance.FadeBlack(0,0.5f, 0.2f, 0);
        UIManager.instance.FadeBlack(0.5f, 0, 0.2f, 0.2f);
        UIManager.instance.FadeBlack(0, 0.5f, 0.2f, 0.4f);
        UIManager.instance.FadeBlack(0.5f, 0, 0.2f, 0.6f);

        for (var i = 0; i < _dust.Count; i++)
        {
            _dust[i].Play();
        }
    }

    public override void Destroy()
    {
        _dust.Clear();
        _dust = null;
        base.Destroy();
    }
}
