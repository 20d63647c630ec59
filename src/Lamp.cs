/*
 * Holds serialized references to its light, circle light and lens sprites.
 */
using UnityEngine;

public class Lamp : Entity
{
    [SerializeField]
    private tk2dSprite _light;
    [SerializeField]
    private tk2dSprite _circleLight;
    [SerializeField]
    private tk2dSprite _lens;

    void Start()
    {
    }

    void Update()
    {
    }
}
