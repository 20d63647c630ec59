/*
 * One-time earthquake triggered by the first character to enter. It shakes the camera at magnitude
 * 20 and drops the stones in _stones one at a time, in list order, to local y -800.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EarthquakeHuge : Entity
{
    [SerializeField]
    private List<GameObject> _stones;
    [SerializeField]
    private List<GameObject> _stonesBG;

    private int _counter;
    private bool _triggered;

    private void Launch()
    {
        Main.instance.cameraScript.Shake(20f);
        StartCoroutine(FallStones());
    }

    private IEnumerator FallStones()
    {
        // _counter is never reset, so each stone falls only once.
        while (_counter < _stones.Count)
        {
            _stones[_counter].transform.DOLocalMoveY(-800, 0.75f).SetEase(Ease.InExpo);
            _counter ++;
            // Each fall takes 0.75 s, so a stone lands before the next one starts.
            yield return new WaitForSeconds(0.9f);
        }
    }

    public override void OnCharacterEnter(ICharacter character)
    {
        if (!_triggered)
        {
            _triggered = true;
            Launch();
        }
    }
}
