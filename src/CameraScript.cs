/*
 * Moves a 2D camera after an ICharacter target each frame, keeping it inside that target's area
 * borders and adding a random jitter while a shake runs. Init must run first because it fetches
 * the Camera and tk2dCamera components. SetType then chooses the per-frame follow routine that
 * LateUpdate calls. The coroutines and the cut tween take control for a time through the
 * _moveInSpace and _update flags. In train mode SetTarget has to come before SetType, since
 * SetType reads the target's position.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class CameraScript : MonoBehaviour {

    private delegate void UpdateBehaviorDel();

    /// <summary>
    /// Used both as the shake jitter size and as the amplitude of the train mode's vertical sine
    /// bob.
    /// </summary>
    private const float SHAKE_OFFSET = 0.1f;

    [SerializeField]
    private ICharacter _target;

    private Camera _camera;

    private tk2dCamera _camera2D;

    private bool _update;
    private bool _moveInSpace;

    private Vector3 _newPosition;

    private IEnumerator _shake;
    private UpdateBehaviorDel UpdateBehavior;

    private float _y0;
    private float _phase;
    private float _shakeOffset;

    public void Init() {
        _camera = gameObject.GetComponent<Camera>();
        _camera2D = gameObject.GetComponent<tk2dCamera>();

        // Widens the zoom only on screens wider than 16:9; for example a ratio of 2.37 gives a
        // ZoomFactor of 2.37 / 1.778, about 1.33. Narrower screens keep the existing factor.
        float baseRatio = 1280f / 720f;
        float ratio = Main.instance.screenWidth / Main.instance.screenHeight;
        if (ratio > baseRatio) {
            _camera2D.ZoomFactor = ratio / baseRatio;
        }

        Debug.Log(_camera2D.ZoomFactor);
    }
    
    public void SetTarget(GameObject obj) {
        _update = true;
        // Stops any MoveToCut tween still running. Because _update was just set to true, following
        // resumes at once.
        transform.DOKill();
        if (obj != null) {
            _target = obj.GetComponent<ICharacter>();
        } else {
            _target = null;
        }
    }

    /// <summary>
    /// The duration is counted in seconds, since ShakeRoutine adds up Time.deltaTime.
    /// </summary>
    public void Shake(float duration = 100) {
        _shake = ShakeRoutine(duration);
        StartCoroutine(_shake);
    }

    private IEnumerator ShakeRoutine(float time) {
        _shakeOffset = SHAKE_OFFSET;
        float t = 0;
        while (t < time) {
            t += Time.deltaTime;
            yield return null;
        }
        _shakeOffset = 0;
        _shake = null;
    }

    public void SetType(CharacterStart.CameraMode mode) {
        if (mode == CharacterStart.CameraMode.general) {
            UpdateBehavior = UpdateGeneral;
        } else {
            UpdateBehavior = UpdateTrain;
            _y0 = _target.position.y;
        }
    }

    private void UpdateTrain() {
        if (_target != null && _target.area != null && !_moveInSpace) {
            // While a shake runs, each axis jumps by +0.1 or -0.1, chosen again every frame;
            // otherwise the offset is 0 and adds nothing.
            float shakeX = _shakeOffset * (Random.value > 0.5f ? 1 : -1);
            float shakeY = _shakeOffset * (Random.value > 0.5f ? 1 : -1);
            // Moves 20% of the remaining distance toward the target each frame; for example a
            // camera at 0 and a target at 10 with no offset gives 2.
            float x = 0.8f*transform.position.x + 0.2f*(_target.position.x + _target.area.camOffsetX);
            // The height stays fixed at the level captured by SetType, plus a sine bob whose phase
            // grows by 0.07 on each call.
            float y = _y0 + _target.area.camOffsetY + Mathf.Sin(_phase+=0.07f)* SHAKE_OFFSET ;
            if (x < _target.area.leftBorder) {
                x = _target.area.leftBorder;
            }
            if (x > _target.area.rightBorder) {
                x = _target.area.rightBorder;
            }
            
            transform.position = new Vector3(x + shakeX, y + shakeY, transform.position.z);
        }
    }

    public void CancelShake() {
        if (_shake != null) {
            StopCoroutine(_shake);
            _shake = null;
            _shakeOffset = 0;
        }
    }

    public void MoveToInitialPos() {
        StartCoroutine(MoveToInitialRoutine());
    }

    private IEnumerator MoveToInitialRoutine() {
        _moveInSpace = true;
        // Waits for frames until the target has been assigned an area, then snaps the camera to
        // the clamped target position without smoothing.
        while (_target.area == null) {
            yield return null;
        }

        float x = _target.position.x;
        float y = _target.position.y;
        if (x < _target.area.leftBorder) {
            x = _target.area.leftBorder;
        }
        if (x > _target.area.rightBorder) {
            x = _target.area.rightBorder;
        }
        if (y > _target.area.topBorder) {
            y = _target.area.topBorder;
        }
        if (y < _target.area.bottomBorder) {
            y = _target.area.bottomBorder;
        }
        transform.position = new Vector3(x, y, transform.position.z);
        _moveInSpace = false;
    }

    public void MoveInSpace(Vector3 newPosition) {
        StartCoroutine(MoveInSpaceDelay(newPosition));
    }

    private IEnumerator MoveInSpaceDelay(Vector3 newPosition) {
        _moveInSpace = true;
        var area = _target.area;
        // Waits until the target's area reference changes, meaning it has entered a new area,
        // before snapping inside that area's borders.
        while (area == _target.area) {
            yield return null;
        }

        float x = _target.position.x;
        float y = _target.position.y;
        if (x < _target.area.leftBorder) {
            x = _target.area.leftBorder;
        }
        if (x > _target.area.rightBorder) {
            x = _target.area.rightBorder;
        }
        if (y > _target.area.topBorder) {
            y = _target.area.topBorder;
        }
        if (y < _target.area.bottomBorder) {
            y = _target.area.bottomBorder;
        }
        transform.position = new Vector3(x, y, transform.position.z);
        _moveInSpace = false;
    }

    public void Reset() {
        CancelShake();
        _shake = null;
    }

    public void MoveToCut(bool left) {
        // Turning _update off pauses the per-frame follow so it cannot fight the tween; the
        // OnComplete callback turns it back on.
        _update = false;
        transform.DOKill();
        // A slice's x and y act as the left and right edges of the current cut. The camera tweens
        // over 0.5 seconds to the chosen edge, moved inward by border_x.
        transform.DOMoveX(left ? _target.area.slices[_target.areaCutID].x + Main.instance.border_x : _target.area.slices[_target.areaCutID].y - Main.instance.border_x , 0.5f).OnComplete(()=> {
            _update = true;
        });
    }
    
    private void UpdateGeneral() {
        if (_target != null && _target.area != null && !_moveInSpace) {
            float shakeX = _shakeOffset * (Random.value > 0.5f ? 1 : -1);
            float shakeY = _shakeOffset * (Random.value > 0.5f ? 1 : -1);
            float x = 0.8f*transform.position.x + 0.2f*(_target.position.x + _target.area.camOffsetX);
            float y = 0.8f*transform.position.y + 0.2f*(_target.position.y + _target.area.camOffsetY);

            // A negative areaCutID means no cut is active. The cut limits are applied first, so
            // the area borders below win whenever the two disagree.
            if (_target.areaCutID >= 0) {
                if (x < _target.area.slices[_target.areaCutID].x + Main.instance.border_x) {
                    x = _target.area.slices[_target.areaCutID].x + Main.instance.border_x;
                }
                if (x > _target.area.slices[_target.areaCutID].y - Main.instance.border_x) {
                    x = _target.area.slices[_target.areaCutID].y - Main.instance.border_x;
                }
            }
            if (x < _target.area.leftBorder) {
                x = _target.area.leftBorder;
            }
            if (x > _target.area.rightBorder) {
                x = _target.area.rightBorder;
            }
            Debug.Log(_target.area.leftBorder);
            if (y > _target.area.topBorder) {
                y = _target.area.topBorder;
            }
            if (y < _target.area.bottomBorder) {
                y = _target.area.bottomBorder;
            }
            transform.position = new Vector3(x + shakeX, y + shakeY, transform.position.z);
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update in the frame, so the camera reads the target's position
    /// for this frame.
    /// </summary>
    private void LateUpdate() {
        if (!Gameplay.instance.pause && _update && UpdateBehavior != null) {
            UpdateBehavior();
        }
    }

    public Camera Camera {
        get {
            return _camera;
        }
    }

    public ICharacter target {
        get { return _target; }
    }

    public float zoomFactor {
	get { return _camera2D.ZoomFactor; }
    }
}
