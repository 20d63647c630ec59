/*
 * Removes itself once one second of scaled game time has passed since each enable, counted frame
 * by frame in a coroutine.
 */
using System.Collections;
using UnityEngine;

public class Flinders : Entity
{
    private void OnEnable()
    {
        StartCoroutine(Lifetime());
    }

    private IEnumerator Lifetime() 
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime;
            yield return null;
        }

        Remove();
    }
}
