/*
 * Plays a chain-count cut-in effect taken from a child of a panel. The count picks the child
 * object path and the names of the in, loop and out animations. AnimIn shows the object and starts
 * the in clip with the loop queued behind it. AnimOut switches to the out phase. Update then hides
 * the object once none of the collected animations is still playing.
 */
using UnityEngine;
using Common;
using Game;

public class GameCockpitChainEffect : GameCockpitBase
{
	protected int m_count;
	Phase m_phase;
	Animation[] m_anims;

	private enum Phase
	{
		NONE,
		IN,
		OUT,
	}

	/// <summary>
	/// For most counts the number goes straight into the name: count 3 gives "cut-se/chain-3se" and
	/// "chain3se-in". Counts 6 and 7 use fixed object paths and reuse the count-4 and count-5
	/// animation names.
	/// </summary>
	private string OBJ_NAME
	{
		get 
		{
			switch (m_count)
			{
			case 6:
				return "cut-se/chain-5seB";
			case 7:
				return "cut-se/chain-5seC";
			default:
				return "cut-se/chain-" + m_count + "se";
			}
		}
	}
	private string IN_ANIM_NAME
	{
		get 
		{
			switch (m_count)
			{
			case 6:
				return "chain4se-in";
			case 7:
				return "chain5se-in";
			default:
				return "chain" + m_count + "se-in";
			}
		}
	}
	private string LOOP_ANIM_NAME
	{
		get
		{
			switch (m_count)
			{
			case 6:
				return "chain4se-ef";
			case 7:
				return "chain5se-ef";
			default:
				return "chain" + m_count + "se-ef";
			}
		}
	}
	private string OUT_ANIM_NAME
	{
		get
		{
			switch (m_count)
			{
			case 6:
				return "chain4se-out";
			case 7:
				return "chain5se-out";
			default:
				return "chain" + m_count + "se-out";
			}
		}
	}

	public GameCockpitChainEffect(GameObject panelObj, int count)
	{
		m_count = count;
		m_phase = Phase.NONE;
		m_object = Utility.findChildObjectPath(panelObj, OBJ_NAME);
		// Every Animation under the effect is kept so that all of them are played, sped up and
		// polled together.
		m_anims = Utility.getAnimationComponentsInChildren(ref m_object, true);
		// Starts hidden until AnimIn.
		m_object.SetActive(false);
	}

	public override void Init()
	{
		// Only the root Animation is stored here; the phase logic works on m_anims.
		m_animation = m_object.GetComponent<Animation>();
	}

	public override void Update()
	{
		switch (m_phase)
		{
		case Phase.IN:
			break;
		case Phase.OUT:
			// The object is hidden only after every collected animation has finished, so the out
			// clip can play to its end.
			if (!Utility.isAnimationsPlaying(m_anims))
			{
				m_phase = Phase.NONE;
				m_object.SetActive(false);
			}
			break;
		}
	}

	public void AnimIn()
	{
		m_object.SetActive(true);
		m_phase = Phase.IN;

		foreach (Animation anim in m_anims)
		{
			// Each animation gets its own random speed from 0.7 to 1.3, so the parts do not move
			// in step.
			Utility.setAnimationSpeed(anim, UnityEngine.Random.Range(0.7f, 1.3f));
		}
		Utility.animationsPlay(m_anims, IN_ANIM_NAME);
		// The loop clip is queued to start when the in clip ends.
		Utility.animationsPlayQueued(m_anims, LOOP_ANIM_NAME);
	}

	public void AnimOut()
	{
		m_phase = Phase.OUT;
		// Count 7 is hidden at once with no out clip. The phase is still set to OUT, so the Update
		// check runs in both branches.
		if (m_count == 7)
		{
			m_object.SetActive(false);
		}
		else
		{
			Utility.animationsPlay(m_anims, OUT_ANIM_NAME);
		}
	}
}
