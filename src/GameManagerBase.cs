/*
 * Base for game managers: empty Init, Update and Release hooks for subclasses to override, and a
 * pause flag set by Pause and cleared by Resume.
 */
using UnityEngine;

public class GameManagerBase {
	
	bool m_pause;

	public GameManagerBase() {
		m_pause = false;
	}

	public virtual void Init()
	{

	}

	public virtual void Update()
	{
		
	}

	public virtual void Release()
	{
		
	}

	public virtual void Pause()
	{
		m_pause = true;
	}
	
	public virtual void Resume()
	{
		m_pause = false;
	}

	public bool IsPause()
	{
		return m_pause;
	}

}
