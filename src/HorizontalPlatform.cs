/*
 * Shuttles the body sideways at 3 units per second, reversing whenever it drifts more than _width
 * from a centre point; each reversal snaps x to that edge and z to 0.
 */
using UnityEngine;

public class HorizontalPlatform : MonoBehaviour
{
    private float _x0;
    private float _direction;
    private Rigidbody2D _body;
    
    [SerializeField]
    private float _width = 1;
    
    void Awake()
    {
        _direction = 1;
        // The centre sits 0.1 units right of the start: with start x 0 and _width 1, the platform
        // swings between -0.9 and 1.1.
        _x0 = transform.localPosition.x + 0.1f;
        _body = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (Mathf.Abs(transform.localPosition.x - _x0) > _width)
        {
            transform.localPosition = new Vector3(_x0 + _width * _direction, transform.localPosition.y, 0);
            _direction *= -1;
        }

        _body.velocity = new Vector2(_direction * 3f, 0);
    }
}
