// Stand-in for the 2D Toolkit sprite collection (tk2dSpriteCollectionData); only named as a
// parameter type by src, so it is empty.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
