/*
 * Cycles a broken press up and down forever after an initial delay, with no clone count involved.
 * Broken waits _delay seconds, then alternately starts Up and Down, waiting 3 s after each Up and
 * 1 s after each Down.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;


public class PressBroken : Entity
{
  enum State { down, up, idle }

  [SerializeField] private float _delay;
  [SerializeField] private AudioSource _as;

  private float _y0;
  private float _y1;
  private float _speed = 8.3f;

  private Rigidbody2D _body;
  private State _state;
  private IEnumerator _down;
  private IEnumerator _up;

  public override void Init()
  {
    _y0 = transform.localPosition.y;
    // Travel is fixed at 1.4 units. At 8.3 units per second each stroke takes about 0.17 s, so the
    // press rests about 2.8 s at the top and 0.8 s at the bottom.
    _y1 = _y0 + 1.4f;
    _body = GetComponent<Rigidbody2D>();
    StartCoroutine(Broken());
    base.Init();
  }

  IEnumerator Broken()
  {
    // Starts false, so the first move after the delay goes up.
    bool direction = false;

    float t = 0f;
    while (t < _delay)
    {
      t += Time.deltaTime;
      yield return null;
    }

    while (true)
    {
      if (direction)
      {
        StartCoroutine(Down());
        yield return new WaitForSeconds(1f);
      } else
      {
        StartCoroutine(Up());
        yield return new WaitForSeconds(3f);
      }

      direction = !direction;

    }
  }

  IEnumerator Down()
  {
    while (transform.localPosition.y > _y0)
    {
      _body.velocity = new Vector2(0f, -_speed);
      yield return null;
    }

    _body.velocity = Vector2.zero;
    _body.gameObject.transform.localPosition = new Vector3(transform.localPosition.x, _y0, transform.localPosition.z);

    _down = null;
  }

  IEnumerator Up()
  {
    while (transform.localPosition.y < _y1)
    {
      _body.velocity = new Vector2(0f, _speed);
      yield return null;
    }

    _body.velocity = Vector2.zero;
    transform.localPosition = new Vector3(transform.localPosition.x, _y1, transform.localPosition.z);

    _up = null;
  }

  public override void Destroy()
  {
    if (_down != null) { StopCoroutine(_down); _down = null; }
    if (_up != null) { StopCoroutine(_up); _up = null; }
    base.Destroy();
  }
}
