/*
 * Collects a character's physics pieces, assigned in the inspector, and exposes them through
 * read-only getters: the ground and body sensors, the box collider, the rigidbody and the
 * CharacterTop marker. Other code reaches them through this one component.
 */
using UnityEngine;

public class CharacterPhysicalBody : Entity {
  [SerializeField]
  private GroundSensor _groundSensor;
  [SerializeField]
  private BoxCollider2D _bodyShape;
  [SerializeField]
  private Rigidbody2D _body;
  [SerializeField]
  private BodySensor _bodySensor;
  [SerializeField]
  private CharacterTop _characterTop;

  public GroundSensor groundSensor {
    get {
      return _groundSensor;
    }
  }
  
  public BoxCollider2D bodyShape {
    get {
      return _bodyShape;
    }
  }
  
  public Rigidbody2D body {
    get {
      return _body;
    }
  }
  
  public BodySensor bodySensor {
    get {
      return _bodySensor;
    }
  }
  
  public CharacterTop characterTop {
    get {
      return _characterTop;
    }
  }
}
