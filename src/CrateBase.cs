/*
 * Base crate that can be told to sink, and that decides by plain distance whether a blast at a
 * point would set it off. Each MoveDown call adds _moveDownOffset to a pending offset and restarts
 * one coroutine that lowers the crate at 10 units per second until that offset is used up.
 * Subclasses may change _distanceToExplode, and Remove unregisters the crate from Gameplay before
 * the base removal runs.
 */
using UnityEngine;
using System.Collections;

public class CrateBase : Entity
{
    [SerializeField]
    private float _moveDownOffset = 1.4f;

    protected string _name;
    protected float _distanceToExplode = 4.5f;
    private float _oy;
    private float _offset;
    protected int _health;
    protected tk2dSprite _sprite;
    protected BoxCollider2D _collider;
    private IEnumerator _move;

    public override void Init()
    {
        _collider = GetComponent<BoxCollider2D>();
        base.Init();   
    }

    public override void Destroy()
    {
        if (_move != null)
        {
            StopCoroutine(_move);
            _move = null;
        }
        _name = null;
        _sprite = null;
        _collider = null;

        base.Destroy();
    }

    public override void Remove()
    {
        Gameplay.instance.RemoveCrate(this);

        base.Remove();
    }

    public virtual bool WouldExplode(Vector3 pos)
    {
        return Vector2.Distance(pos, transform.position) < _distanceToExplode;
    }

    public virtual void SetExplosionDirection(int d) {}
    
    public virtual void MoveDown()
    {
        _oy = 0;
        // Adding instead of setting keeps the distance not yet covered: with the default 1.4 and
        // 0.6 still pending, the new target lies 2.0 below the current position.
        _offset += _moveDownOffset;
        if (_move != null)
        {
            StopCoroutine(_move);
            _move = null;
        }
        _move = Move(_oy);
        StartCoroutine(_move);
    }

    private IEnumerator Move(float y)
    {
        // The target is fixed once here, because _offset shrinks with every step taken below.
        float final = transform.position.y - _offset;
        float step = 0;
        while (transform.position.y != final)
        {
            step = 10f * Time.deltaTime;
            _offset -= step;
            transform.position = new Vector3(transform.position.x, transform.position.y - step, transform.position.z);
            // A step rarely lands exactly on the target, so this clamp is what makes the loop
            // condition fail; zeroing _offset marks nothing pending.
            if (transform.position.y < final)
            {
                transform.position = new Vector3(transform.position.x, final, transform.position.z);
                _offset = 0;
            }
            yield return null;
        }
    }
}
