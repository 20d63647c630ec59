/*
 * Spins its object about z at -100 degrees per scaled second, so it stops while timeScale is 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;

public class Rotate : MonoBehaviour
{
    private void Update()
    {
        transform.Rotate(0, 0, -100 * Time.deltaTime);
    }
}
