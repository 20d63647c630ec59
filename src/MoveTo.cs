/*
 * Slides the object along local x at 0.5 units per second until it passes the serialized target's
 * x, then snaps to the full target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MoveTo : MonoBehaviour {

    [SerializeField]
    private Vector3 _pos;

    private void Start()
    {
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        // Starting at or past the target x skips the loop and jumps straight there.
        while (transform.localPosition.x < _pos.x)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + (0.5f * Time.deltaTime), transform.localPosition.y, transform.localPosition.z);
            yield return null;
        }
        transform.localPosition = _pos;
    }
    
}
