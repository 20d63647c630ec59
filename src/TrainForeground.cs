/*
 * Scrolls two foreground sprites in an endless loop that follows the camera horizontally. Each
 * frame both tiles move by _speed times the frame time. A tile that passes one width to the left
 * jumps two widths right and gets a new random sprite and a mirrored x scale.
 */
using System;
using UnityEngine;

public class TrainForeground : MonoBehaviour
{
  [SerializeField] private float _speed;
  [SerializeField] private tk2dSprite _b1;
  [SerializeField] private tk2dSprite _b2;

  private float _width;
  private int _prev = 1;

  private void Awake()
  {
    _width = _b1.GetBounds().size.x;
  }

  private void Update()
  {
    float x = _b1.transform.localPosition.x + _speed * Time.deltaTime;
    // With a width of 10, a tile moving from -9.9 to -10.05 wraps to 9.95, just behind the other
    // tile.
    if (x < -_width)
    {
      x += _width * 2f;
      // Range(1, 7) yields 1 to 6. Rerolling high numbers and repeats favours 1 to 3, and a high
      // number right after another high one is replaced by 1 or 2.
      int n = UnityEngine.Random.Range(1, 7);
      if (n > 3) n = UnityEngine.Random.Range(1, 7);
      if (n == _prev) n = UnityEngine.Random.Range(1, 7);
      if (_prev > 3 && n > 3) n = UnityEngine.Random.Range(1, 3);
      _prev = n;
      _b1.SetSprite("trainFG" + n.ToString());
      _b1.transform.localScale = new Vector3(_b1.transform.localScale.x * -1f, 1f, 1f);
    }
    _b1.transform.localPosition = new Vector3(x, _b1.transform.localPosition.y, _b1.transform.localPosition.z);

    x = _b2.transform.localPosition.x + _speed * Time.deltaTime;
    if (x < -_width)
    {
      x += _width * 2f;
      int n = UnityEngine.Random.Range(1, 7);
      if (n > 3) n = UnityEngine.Random.Range(1, 7);
      if (n == _prev) n = UnityEngine.Random.Range(1, 7);
      if (_prev > 3 && n > 3) n = UnityEngine.Random.Range(1, 3);
      _prev = n;
      _b2.SetSprite("trainFG" + n.ToString());
      _b2.transform.localScale = new Vector3(_b2.transform.localScale.x * -1f, 1f, 1f);
    }
    _b2.transform.localPosition = new Vector3(x, _b2.transform.localPosition.y, _b2.transform.localPosition.z);



    gameObject.transform.localPosition = new Vector3(Main.instance.gameplayCamera.transform.position.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
  }
}
