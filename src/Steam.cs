/*
 * Vents steam in a cycle: the hazard collider is on for 0.5 s and off for 1.5 s, and any character
 * touching it while it is on is hit.
 */
using System.Collections;
using UnityEngine;

public class Steam : Entity
{
  [SerializeField] private ParticleSystem _ps;

  private Collider2D _body;
  private bool _on;

  private void Start()
  {
    _body = GetComponent<Collider2D>();
    StartCoroutine(Routine());
  }

  IEnumerator Routine()
  {
    while (true)
    {
      if (_body.enabled)
      {
        _body.enabled = false;
        yield return new WaitForSeconds(1.5f);
      } else
      {
        // The hiss plays only when the camera is within 16 units; the particles and the collider
        // start either way.
        if (Vector3.Distance(Main.instance.gameplayCamera.transform.localPosition, transform.localPosition) < 16f) SoundManager.instance.Play(SoundManager.instance.steam);
        _ps.Play();
        _body.enabled = true;
        yield return new WaitForSeconds(0.5f);
      }
    }
  }

  public override void OnCharacterEnter(ICharacter character)
  {
    character.behavior.state.Hit();
  }

}
