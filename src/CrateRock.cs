/*
 * Rock crate that slides sideways when a blast is level with it and within 2 units, then falls
 * until it meets something below. WouldExplode records the side away from the blast, and Explode
 * raycasts that way to find where to stop. While the rock moves its collider is a trigger, so
 * characters it touches are hit through OnCharacterEnter. Stop then raycasts downward, and Solid
 * restores the solid collider and normal sprite once it lands.
 */
using UnityEngine;
using DG.Tweening;

public class CrateRock : CrateBase
{
    private int _direction;
    public override void Init()
    {
        _distanceToExplode = 2f;

        _sprite = GetComponent<tk2dSprite>();

        base.Init();   
    }

    public override void OnCharacterEnter(ICharacter character)
    {
        if (_collider.isTrigger)
            character.behavior.state.Hit();
    }

    public override bool WouldExplode(Vector3 pos)
    {
        // Explode reads this value, so WouldExplode must run first; a blast to the right gives -1,
        // sending the rock left.
        _direction = (pos.x > transform.position.x) ? -1 : 1;
        
        return Mathf.Abs(pos.y - transform.position.y) < 0.2f && 
            Mathf.Abs(Vector2.Distance(pos, transform.position)) < _distanceToExplode;
    }

    public override void Explode()
    {      
        // The ray starts one unit toward the travel side, just past the crate itself.
        var origin = new Vector2(transform.position.x + 1*_direction, 
            transform.position.y);
        
        var hit = Physics2D.Raycast(origin, (_direction>0) ? Vector2.right : Vector2.left, 100, Main.instance.characterRycastMask);

        // A zero fraction covers both no hit and a hit at the start point; in either case the rock
        // stays where it is.
        if (hit.fraction != 0)
        {
            _sprite.SetSprite("crateRockBlurx");
            float distance = hit.distance;

            _collider.isTrigger = true;

            transform.DOKill();
            // Stops 0.7 short of the hit point; at 0.025 s per unit, a wall 20 units away takes
            // 0.5 s.
            transform.DOLocalMoveX(hit.point.x + _direction*-0.7f, distance * 0.025f).SetEase(Ease.Linear).
                OnComplete(Stop);
        }
        
        Debug.Log(hit.fraction);
    }

    private void Solid()
    {
        _collider.isTrigger = false;
        _sprite.SetSprite("crateRock");
    }

    private void Stop()
    {
        var origin = new Vector2(transform.position.x, transform.position.y - 1);
        
        var hit = Physics2D.Raycast(origin, Vector2.down, 32, Main.instance.characterRycastMask);

        if (hit.fraction != 0)
        {
            _sprite.SetSprite("crateRockBlury");
            float distance = hit.distance;

            // Falls at 0.05 s per unit and rests 0.7 above the hit point; Solid runs only when the
            // fall ends.
            transform.DOLocalMoveY(hit.point.y + 0.7f, distance * 0.05f).SetEase(Ease.Linear).
                OnComplete(Solid);
        }
        else
        {
            _collider.isTrigger = false;
            _sprite.SetSprite("crateRock");
        }
    }
}
