/*
 * Plays the dust and pieces particle systems together.
 */
using UnityEngine;

public class EarthquakeDust : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _dust;
    [SerializeField]
    private ParticleSystem _pieces;

    public void Play()
    {
        _dust.Play();
        _pieces.Play();
    }
}
