/*
 * Starts, on Init, a coroutine that loops forever, waiting a random 10 to 20 seconds on each pass.
 */
using UnityEngine;
using System.Collections;

public class Earthquake : Entity
{
    public override void Init()
    {
        StartCoroutine(Shake());
        base.Init();
    }

    private IEnumerator Shake()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(10f,20f));
        }
    }
}
