/*
 * Switches the linked platform on when a collider tagged "character" enters its trigger while the
 * platform is off.
 */
using DG.Tweening;
using UnityEngine;

public class PlatformSensor : MonoBehaviour
{
  [SerializeField] private Platform _platform;

  private void Start()
  {
    
  }

  private void Update()
  {

  }

  private void OnTriggerEnter2D(Collider2D collider)
  {
    if (!_platform.isOn && collider.tag == "character") _platform.On();
  }

}
