/*
 * A destructible crate that burns and then blows up. The first Hit spawns a fire child 1 unit
 * above it and starts a 1 s Burn timer; a second Hit, or the timer ending, calls Remove. Remove
 * shakes the camera, vibrates, plays the explosion sound, spawns an explosion at its position and
 * removes the fire. It also sets _exploded, so Explode no longer re-triggers.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Jerrycan : CrateBase
{
    private Entity _fire;
    private IEnumerator _burn;
    private bool _exploded;
    
    public override void Destroy()
    {
        _fire = null;
        
        if (_burn != null)
        {
            StopCoroutine(_burn);
            _burn = null;    
        }
        
        base.Destroy();
    }
    
    public override void Hit()
    {
        // _burn doubles as the burning flag: null means the can is not lit yet.
        if (_burn == null)
        {
            var fire = Gameplay.instance.AddGameobject("fire");
            fire.transform.parent = gameObject.transform;
            fire.transform.localPosition = new Vector3(0, 1, 0);
            _fire = fire.GetComponent<Entity>();
            
            _burn = Burn();
            StartCoroutine(_burn);
        }
        else
        {
            StopCoroutine(_burn);
            _burn = null;
            
            Remove();
        }
    }

    public override void Explode()
    {
        if (!_exploded)
        {
            // Explode reuses Hit, so a blast lights an unlit can and detonates a burning one.
            Hit();
        }
    }
    
    public override void Init()
    {
        _destructible = true;

        _exploded = false;
        
        base.Init();
    }

    private IEnumerator Burn()
    {
        float time = 0f;
        while (time < 1f)
        {
            time += Time.deltaTime;
            yield return null;
        }
        
        Remove();
    }

    public override void Remove()
    {
        // Set first so that an Explode arriving during removal is ignored.
        _exploded = true;
        
        // Stops the timer when Remove is reached some other way than through Burn, so Burn cannot
        // call Remove a second time.
        if (_burn != null)
        {
            StopCoroutine(_burn);
            _burn = null;
        }

        Main.instance.cameraScript.Shake(0.25f);
        ControlsManager.instance.Vibrate(0.1f, 1f);
        SoundManager.instance.Play(SoundManager.instance.explosion);
        Gameplay.instance.AddGameobject("explosion").transform.localPosition = transform.localPosition;

        if (_fire != null)
        {
            _fire.Remove();
        }
        _fire = null;
        
        base.Remove();
    }
    
}
