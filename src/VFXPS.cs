/*
 * Removes the entity _lifetime seconds after each time it is enabled, timed by a per-frame
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VFXPS : Entity
{
	[SerializeField] private float _lifetime;

	private ParticleSystem _ps;

	void OnEnable()
	{
		StartCoroutine(Lifetime());
	}

	IEnumerator Lifetime()
	{
		float t = 0f;

		while (t < _lifetime)
		{
			t += Time.deltaTime;
			yield return null;
		}

		Remove();
	}
}
