/*
 * Delays one effect spawn. SetPlayParam stores the spawn arguments and a delay, and Update adds up
 * frame time until the delay is reached. It then asks the effect manager to create the effect and
 * turns itself off. No time is counted while a cut-in pause is active.
 */
using UnityEngine;

public class GameEffectRequestOne : BaseLayer {
	enum Step
	{
		Disable,
		StartWait,
		Main,
		Max
	}

	GameEffectManager	m_effectManager;
	GamePauseManager	m_pauseManager;
	/// <summary>
	/// Disable turns the component off and moves to StartWait, the idle state IsEnd reports; Main
	/// counts time toward a spawn.
	/// </summary>
	Step				m_step;

	float							m_createTimer;
	int								m_effectNo;
	Common.GlobalWork.PartySideType	m_partySide;
	Common.GlobalWork.PartyCharaID	m_partyCharaId;
	bool							m_reverse;
	Common.GlobalWork.JointType		m_joint;

	protected override void Awake()
	{
		m_effectManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Effect) as GameEffectManager;
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;
		m_step = Step.Disable;
	}

	protected override void Start()
	{
		m_waitTimer = 0f;
	}

	protected override void Update()
	{
		if(m_pauseManager.IsCutInPause())
		{
			return;
		}

		switch(m_step)
		{
		case Step.Disable:
			{
				enabled = false;
				m_step = Step.StartWait;
				break;
			}

		case Step.StartWait:
			{
				break;
			}
		
		case Step.Main:
			{
				// The timer restarts at 0 on each request, so a 0.5 delay fires on the first frame
				// where the summed deltaTime reaches 0.5.
				m_waitTimer += Time.deltaTime;
				if(m_waitTimer >= m_createTimer)
				{
					m_effectManager.CreateEffect(m_effectNo, m_partySide, m_partyCharaId, m_reverse, m_joint);
					m_step = Step.Disable;
				}
				break;
			}
		}
	}

	public void SetPlayParam(float createTimer, int effectNo, Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, bool reverse, Common.GlobalWork.JointType joint)
	{
		// Requests are accepted only in StartWait; right after Awake the step is Disable, so a
		// request made before the first Update is dropped.
		if(IsEnd() == false)
		{
			return;
		}

		m_waitTimer = 0f;

		m_createTimer = createTimer;
		m_effectNo = effectNo;
		m_partySide = partySide;
		m_partyCharaId = partyCharaId;
		m_reverse = reverse;
		m_joint = joint;
		enabled = true;

		m_step = Step.Main;
	}

	public bool IsEnd()
	{
		return m_step == Step.StartWait ? true : false;
	}

}
