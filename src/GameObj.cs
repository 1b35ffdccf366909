/*
 * Base for game objects: overridable Init and Update plus a wait timer that subclasses share.
 */
using UnityEngine;

public class GameObj {

	protected float		m_waitTimer;

	public GameObj() {
	}

	public virtual void Init()
	{
	}

	public virtual void Update()
	{

	}
}
