/*
 * Moves a train platform vertically to points given through MoveTo at 1.25 units per second while
 * a sound plays. Init initialises each child object. MoveTo plays the sound and aborts any running
 * move with AbortCall, and arrival stops the sound and raises ReachDestination.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class TrainPlatform : Entity, IMovable
{
  [SerializeField] private AudioSource _as;
  private IEnumerator _movement;
  private Rigidbody2D _body;

  public event EventHandler ReachDestination;
  public event EventHandler AbortCall;

  public override void Init()
  {
    _body = GetComponent<Rigidbody2D>();
    foreach (Transform t in transform) Gameplay.instance.InitObject(t.gameObject);
    SoundManager.instance.AddGameplayAudioSource(_as);
    base.Init();
  }

  public override void Destroy()
  {
    _as = null;
    if (_movement != null)
    {
      StopCoroutine(_movement);
      _movement = null;
    }
    _body = null;
    base.Destroy();
  }

  public void Break()
  {
  }

  public void MoveTo(Vector3 point)
  {
    // The sound starts even when a move is already running; only arrival stops it.
    _as.Play();
    if (_movement != null)
    {
      _body.velocity = Vector2.zero;
      StopCoroutine(_movement);
      if (AbortCall != null) AbortCall.Invoke(this, null);
    }

    _movement = Movement(point);
    StartCoroutine(_movement);
  }

  IEnumerator Movement(Vector3 point)
  {
    int direction = transform.localPosition.y > point.y ? -1 : 1;

    while (transform.localPosition.y != point.y)
    {
      _body.velocity = new Vector2(0f, 1.25f * direction);

      // Overshooting the target snaps the platform to it, so the exact equality in the loop
      // condition holds and the move ends.
      if ((direction > 0 && transform.localPosition.y > point.y) || (direction < 0 && transform.localPosition.y < point.y))
      {
        _body.velocity = Vector2.zero;
        transform.localPosition = new Vector3(transform.localPosition.x, point.y, transform.localPosition.z);
      }
      yield return null;
    }

    _as.Stop();
    _movement = null;
    if (ReachDestination != null) ReachDestination.Invoke(this, null);

  }
}
