/*
 * Flickers a lamp forever. A coroutine toggles _on, leaving it on for 2 to 4 seconds and off for
 * 0.1 to 0.2 seconds at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Rewired;

public class PreloaderLamp : MonoBehaviour
{
    [SerializeField]
    private GameObject _on;

    private void Start()
    {
        StartCoroutine(Blink());
    }

    private IEnumerator Blink()
    {
        while (true)
        {
            bool active = !this._on.activeInHierarchy;
            _on.SetActive(active);

            if (!active) yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
            else yield return new WaitForSeconds(Random.Range(2f, 4f));
        }
    }
}
