/*
 * Elevator that moves vertically to a requested point by driving its rigidbody velocity from a
 * coroutine. MoveTo closes the doors and replaces any trip in progress, raising AbortCall when it
 * does. When the elevator reaches the target height it plays the stop sound, opens the doors and
 * raises ReachDestination. Break only plays a sound and shakes the camera, and leaves movement
 * untouched.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using Random = UnityEngine.Random;

public class Elevator : Entity, IMovable
{    
    /// <summary>
    /// Private backing delegates let the class check for null and invoke the events, while outside
    /// code can only add or remove handlers.
    /// </summary>
    protected event EventHandler _reachDestination;

    public event EventHandler ReachDestination
    {
        add {_reachDestination += value;}
        remove {_reachDestination -= value;}
    }
    
    protected event EventHandler _abortCall;

    public event EventHandler AbortCall
    {
        add {_abortCall += value;}
        remove {_abortCall -= value;}
    }

    [SerializeField]
    private GameObject _door1;
    [SerializeField]
    private GameObject _door2;

    [SerializeField]
    private float _speed = 2f;

    private IEnumerator _movement;

    private Rigidbody2D _body;

    private void Awake()
    {
        _body = GetComponent<Rigidbody2D>();
    }

    public override void Destroy()
    {
        if (_movement != null)
        {
            StopCoroutine(_movement);
            _movement = null;
        }
        _door1 = null;
        _door2 = null;
        _body = null;
        base.Destroy();
    }

    private void Open()
    {
        _door1.transform.DOScaleY(0,0.5f);
        _door2.transform.DOScaleY(0,0.5f);
    }

    private void Close()
    {
        _door1.transform.DOScaleY(1,0.5f);
        _door2.transform.DOScaleY(1,0.5f);
    }

    public void MoveTo(Vector3 point)
    {
        Close();

        // A trip still in progress is stopped, and AbortCall tells listeners that its destination
        // will not be reached.
        if (_movement != null)
        {
            _body.velocity = Vector2.zero;
            StopCoroutine(_movement);

            if (_abortCall != null)
                _abortCall(this, null);
        }

        _movement = Movement(point);
        StartCoroutine(_movement);
    }

    public void Break()
    {        
        SoundManager.instance.Play(SoundManager.instance.elevatorBroken, false, 1f, 32);
        Main.instance.cameraScript.Shake(0.2f);
    }

    private IEnumerator Movement(Vector3 point)
    {
        SoundManager.instance.Play(SoundManager.instance.elevator, true, 1f, 32);

        // A target exactly level with the elevator gives +1, but the loop below then never runs.
        int direction = (transform.localPosition.y > point.y)? -1 : 1;

        // The loop ends on exact equality, which is reached through the snap below and not through
        // velocity alone.
        while (transform.localPosition.y != point.y)
        {
            // _speed is in units per second, whatever the frame rate.
            _body.velocity = new Vector2(0, _speed * direction);
            
            // Once the body passes the target, velocity is zeroed and the position snapped to
            // point.y, so the loop ends on the next check.
            if (direction > 0 && transform.localPosition.y > point.y ||
                direction < 0 && transform.localPosition.y < point.y)
            {
                _body.velocity = Vector2.zero;
                transform.localPosition = new Vector3(transform.localPosition.x, point.y, transform.localPosition.z);
            }

            yield return null;
        }
        
        SoundManager.instance.Stop(SoundManager.instance.elevator);
        SoundManager.instance.Play(SoundManager.instance.elevatorStop, false, 1f, 32);

        // Cleared before the event fires, so a handler that calls MoveTo again does not raise
        // AbortCall for a trip that has already finished.
        _movement = null;
        Open();
        
        if (_reachDestination != null)
            _reachDestination(this, null);
    }
}
