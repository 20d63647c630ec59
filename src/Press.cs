/*
 * Moves a press up when the clone count passed to UpdateClones equals its limit and down
 * otherwise, and shows that count with a coloured label and icon. Each call waits 0.1 s, stops the
 * opposing coroutine and starts the wanted one unless it is already running. Up and Down each
 * wait, play their hydraulic clip, drive the rigidbody past their bound and then snap to it. The
 * _up and _down handles are cleared when their coroutine finishes.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Press : Entity
{
  enum State { down, up, idle }

  [SerializeField] private float _offset = 1.4f;
  [SerializeField] private tk2dTextMesh _text;
  [SerializeField] private int _clonesLimit;
  [SerializeField] private bool _broken;
  [SerializeField] private float _delay;
  [SerializeField] private AudioSource _as;
  [SerializeField] private tk2dSprite _icon;

  private float _y0;
  private float _y1;
  private float _speed = 8.3f;

  private Rigidbody2D _body;
  private State _state;
  private IEnumerator _down;
  private IEnumerator _up;

  public override void Init()
  {
    // The low height is the position at Init, and the raised height sits _offset above it: y 2
    // with an offset of 1.4 gives 3.4.
    _y0 = transform.localPosition.y;
    _y1 = _y0 + _offset;
    _body = GetComponent<Rigidbody2D>();
    _as.volume = 0.5f;
    SoundManager.instance.AddGameplayAudioSource(_as);
    base.Init();
  }

  IEnumerator Down()
  {
    float t = 0f;
    while (t < 1.5f)
    {
      t += Time.deltaTime;
      yield return null;
    }

    _as.Stop();
    _as.clip = SoundManager.instance.hydraulic1;
    _as.Play();

    while (transform.localPosition.y > _y0)
    {
      // 8.3 units per second, whatever the frame rate.
      _body.velocity = new Vector2(0f, -_speed);
      yield return null;
    }

    _body.velocity = Vector2.zero;
    _body.gameObject.transform.localPosition = new Vector3(transform.localPosition.x, _y0, transform.localPosition.z);

    // Clearing the handle lets a later UpdateDelay start a fresh descent.
    _down = null;
  }

  IEnumerator Up()
  {
    float t = 0f;
    while (t < 0.25f)
    {
      t += Time.deltaTime;
      yield return null;
    }

    _as.Stop();
    _as.clip = SoundManager.instance.hydraulic2;
    _as.Play();

    while (transform.localPosition.y < _y1)
    {
      _body.velocity = new Vector2(0f, _speed);
      yield return null;
    }

    _body.velocity = Vector2.zero;
    transform.localPosition = new Vector3(transform.localPosition.x, _y1, transform.localPosition.z);

    _up = null;
  }

  IEnumerator UpdateDelay(int currentClones)
  {
    float t = 0f;
    while (t < 0.1f)
    {
      t += Time.deltaTime;
      yield return null;
    }

    // Rises only on an exact match: with a limit of 3, three clones raise the press and label it
    // "3/3", while two lower it and show a red "2/3".
    int direction = currentClones == _clonesLimit ? 1 : -1;
    if (direction > 0)
    {
      // Velocity is zeroed before the opposing coroutine is stopped, because the stopped coroutine
      // no longer sets it and the body would keep drifting.
      if (_down != null)
      {
        _body.velocity = Vector2.zero;
        StopCoroutine(_down);
        _down = null;
      }
      if (_up == null)
      {
        _up = Up();
        StartCoroutine(_up);
      }
    }
    else
    {
      if (_up != null)
      {
        _body.velocity = Vector2.zero;
        StopCoroutine(_up);
        _up = null;
      }
      if (_down == null)
      {
        _down = Down();
        StartCoroutine(_down);
      }
    }

    _text.text = currentClones.ToString() + "/" + _clonesLimit.ToString();
    _text.color = direction < 0 ? Color.red : new Color(0f, 255f, 255f);
    _icon.SetSprite(direction < 0 ? "pressIconRed" : "pressIconBlue");
  }

  public void UpdateClones(int currentClones) { if (!_broken) StartCoroutine(UpdateDelay(currentClones)); }

  public override void Destroy()
  {
    _text = null;
    _body = null;
    if (_down != null) { StopCoroutine(_down); _down = null; }
    if (_up != null) { StopCoroutine(_up); _up = null; }
    base.Destroy();
  }
}
