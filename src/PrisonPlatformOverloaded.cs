/*
 * Moves a platform vertically to points given through MoveTo at 1.25 units per second, and keeps a
 * list of crates standing on it. MoveTo aborts any running move and raises AbortCall before
 * starting a new one; arrival raises ReachDestination.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrisonPlatformOverloaded : Entity, IMovable
{
  [SerializeField] private List<CrateBase> _crates;
  private IEnumerator _movement;
  private Rigidbody2D _body;

  public event EventHandler ReachDestination;
  public event EventHandler AbortCall;

  public void RemoveCrate(CrateBase crate)
  {
    // Crates in the same column, matched by exact x, that sit above the removed crate are told to
    // move down before it leaves the list.
    foreach (CrateBase c in _crates)
    {
      if (crate.transform.localPosition.x == c.transform.localPosition.x)
      {
        if (c.transform.localPosition.y > crate.transform.localPosition.y) c.MoveDown();
      }
    }
    _crates.Remove(crate);
  }

  public override void Init()
  {
    _body = GetComponent<Rigidbody2D>();
    base.Init();
  }

  public void Break()
  {
  }

  public void MoveTo(Vector3 point)
  {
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

      // On overshoot the body stops and snaps to the target, which makes the exact equality in the
      // loop condition hold and ends the move on the next check.
      if ((direction > 0 && transform.localPosition.y > point.y) || (direction < 0 && transform.localPosition.y < point.y))
      {
        _body.velocity = Vector2.zero;
        transform.localPosition = new Vector3(transform.localPosition.x, point.y, transform.localPosition.z);
      }
      yield return null;
    }

    _movement = null;
    if (ReachDestination != null) ReachDestination.Invoke(this, null);

  }
}
