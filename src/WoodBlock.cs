/*
 * Raises a block to 4.2 units above its starting height when Up is called, at 0.83 units per
 * second, which takes about 5 s.
 */
using System.Collections;
using UnityEngine;

public class WoodBlock : MonoBehaviour
{
  private Rigidbody2D _body;

  private float _to;

  private void Awake()
  {
    _to = transform.localPosition.y + 4.2f;
    _body = GetComponent<Rigidbody2D>();
  }

  public void Up()
  {
    StartCoroutine(Move());
  }

  IEnumerator Move()
  {
    while (transform.localPosition.y != _to)
    {
      _body.velocity = new Vector2(0f, 0.83f);

      // Overshooting snaps the block to the target, which ends the loop.
      if (transform.localPosition.y > _to)
      {
        _body.velocity = Vector2.zero;
        transform.localPosition = new Vector3(transform.localPosition.x, _to, transform.localPosition.z);
      }
      yield return null;
    }
  }
}
