/*
 * Exposes a read-only world position for a checkpoint.
 */
using UnityEngine;

public interface ICheckpoint
{
	Vector3 position { get; }
}
