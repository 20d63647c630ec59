/*
 * Pulses a laser that hits the first character to touch it and then removes itself, switching its
 * circuit box off.
 */
using DG.Tweening;
using UnityEngine;

public class SimpleLaser : Entity
{
	[SerializeField] private CircuitBox _circuitBox;

	public override void Init()
	{
		transform.DOScaleY(0.8f, 0.1f).SetLoops(-1, LoopType.Yoyo);
		base.Init();
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		character.behavior.state.Hit();
		Remove();
	}

	/// <summary>
	/// Every removal path turns the circuit box off and plays the laser sound.
	/// </summary>
	public override void Remove()
	{
		_circuitBox.Off();
		SoundManager.instance.Play(SoundManager.instance.laser);
		base.Remove();
	}

	public override void Destroy()
	{
		_circuitBox = null;
		base.Destroy();
	}
}
