/*
 * Declares an empty component with no fields or behaviour.
 */
using DG.Tweening;
using UnityEngine;
using Rewired;

public class TapToAction : MonoBehaviour
{

}
