/*
 * Describes a character's contract: its 2D physics bodies, tk2d sprite and animator, a behavior
 * object, particle effects, audio source and flags such as zombie, armed and rough. It also lists
 * commands that change body pose, apply hazards, switch between zombie, armed and unarmed forms,
 * move the character and enter doors. The behavior property links each character to an
 * ICharacterBehavior.
 */
using System;
using UnityEngine;

public interface ICharacter
{
	event EventHandler OnEnterDoor;
	event EventHandler OnFreeze;

	//properties
	Rigidbody2D legs { get; }
	GroundSensor groundSensor { get; }
	tk2dSpriteAnimator animator { get;}
	tk2dSprite sprite { get; }
	ICharacterBehavior behavior { get; }
	int direction { get; set;}
	bool lateJump { get; set; }
	bool doubleJump { get; set; }
	Area area { get; set; }
    int areaCutID { get; set; }
	ISelectable selectable { get; set; }
	ParticleSystem dust { get; }
	ParticleSystem jumpDust { get; }
	ParticleSystem zombieEyes { get; }
	bool isZombie { get; }
	bool isArmed { get; }
	BaseCharacterGun gun { get; }
	IControllable controllable { get; }
	Vector3 position { get; set; }
	Vector3 scale { get; set; }
	Rigidbody2D physicalBody { get; }
	GameObject gameobject { get; }
	MonoBehaviour monoBehavior { get; }
	AudioSource audioSource { get; }
	bool isRough { get; }




	void PullOut();
	void Destroy();
	void Remove();
	void Disappear();
	void BodyModeStand();
	void BodyModeCrouch();
	void BodyModeBent();
	void Press();
	void SmashDown();
    void SawHalf();
    void RemoveFrozen();
    void RemoveTrain();
	void ToZombie();
	void ToArmed();
	void ToUnarmed();
    void ToWind();
	void MoveInSpace(Vector3 pos);
	void AllowLateJump();
	void DefineState();
    void Freeze();
	void SetVisuals(CharacterVisuals visuals);
	void SetPhysicalBody(CharacterPhysicalBody body);
	/// <summary>
	/// Takes the gun type, current and maximum counts for ammo and capsules, and a maximum clone
	/// count.
	/// </summary>
	void SetGun(GunProps.GunType type, int ammo, int maxAmmo, int capsules, int maxCapsules, int maxClones);
	/// <summary>
	/// Two Init overloads: one takes a numeric behavior ID, the other takes an existing character.
	/// </summary>
	void Init(int behaviorID);
	void Init(ICharacter character);
	void EnterDoor();
    void IsKinematic(bool value);

}
