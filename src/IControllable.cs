/*
 * Lists the commands an input source sends to a controlled object: movement, jumping, shooting,
 * cloning, selection, focus and suicide.
 */
using UnityEngine;

public interface IControllable
{
	Transform transform { get; }
	void Jump();
	void Shoot();
	void StopShooting();
	void Clone();
    void Select();
    void Move(int direction);
    void MoveVertical(int direction);
    void Stop();
	void FocusOut();
	void FocusOn();
	void CommitSuicide();
	void CancelSuicide();
	void Remove();
	bool switchable { get; }
}
