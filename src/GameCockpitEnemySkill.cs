/*
 * Shows an enemy skill name banner with optional ruby text and drives it through an in animation,
 * a timed hold and an out animation. PlayIn activates the object, fills the labels and enters IN.
 * Update then waits for the in clip to finish, holds for the requested time, plays the out clip
 * and deactivates the object once that clip ends. PlayOut jumps straight to the out clip, and
 * IsPlay reports true until the sequence returns to NONE. Init must run first, since it builds the
 * child object list that PlayIn relies on.
 */
using UnityEngine;

public class GameCockpitEnemySkill : GameCockpitBase {

	public enum ObjType {
		NONE = -1,

		NAME,
		RUBI,
		RUBI_POS,
		NORUBI_POS,
	}

	private enum Phase {
		NONE = 0,
		IN,
		LOOP,
		OUT,
	}

	/// <summary>
	/// 名前.
	/// </summary>
	private static readonly string[] objName = {
		@"skill-name",
		@"skill-name/skill-ruby",
		@"enskill-ruby",
		@"enskill-noruby",
	};
	
	private const float DISP_TIME = 1.5f;
	
	private GameObject[] m_objList;
	private float m_waitTime;
	private UserValue m_timer;
	
	private Phase m_phase;
	
	protected GameCockpitManager m_cockpitManager;

	public GameCockpitEnemySkill( GameObject obj ) {
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		m_object = obj;
	}
	
	public override void Init() {
		if ( !m_object ) {
			return;
		}

		m_animation = m_object.animation;

		m_objList = new GameObject[objName.Length];
		for ( int i=0; i<objName.Length; i++ ) {
			m_objList[i] = Utility.findChildObjectPath( m_object, objName[i] );
		}

		m_waitTime = 0.0f;
		m_timer = null;

		m_phase = Phase.NONE;
		
		m_object.SetActive(false);
	}
	
	public override void Update() {
		switch( m_phase ) {
		case Phase.IN:
			if ( !m_animation.isPlaying ) {
				// The hold timer is created only after the in clip stops, so the display time does
				// not include the in animation.
				m_timer = new UserValue();
				m_timer.setTimer( m_waitTime );
				m_phase = Phase.LOOP;
			}
			break;
		case Phase.LOOP:
			m_timer.update();
			if ( m_timer.isEnd() ) {
				m_animation.Play(@"ui_25_enemy-skill_out");
				m_timer = null;
				m_phase = Phase.OUT;
			}
			break;
		case Phase.OUT:
			if ( !m_animation.isPlaying ) {
				m_object.SetActive(false);
				m_phase = Phase.NONE;
			}
			break;
		}
	}

	public void PlayIn( string text, string rubi, float time=DISP_TIME ) {
		m_object.SetActive(true);
		if( m_animation != null ){
			m_animation.Stop();
			m_animation.Play(@"ui_25_enemy-skill_in");
		}
		
		UILabel label = m_objList[(int)ObjType.NAME] != null ? m_objList[(int)ObjType.NAME].GetComponent<UILabel>() : null;
		if ( label ) {
			label.text = text;
		}

		// Only the exact empty string picks the no-ruby layout. In either case the name label is
		// moved to the position of the matching anchor object.
		if ( rubi != string.Empty ) {
			m_objList[(int)ObjType.NAME].transform.localPosition = m_objList[(int)ObjType.RUBI_POS].transform.localPosition;
			m_objList[(int)ObjType.RUBI].SetActive(true);
			label = m_objList[(int)ObjType.RUBI] != null ? m_objList[(int)ObjType.RUBI].GetComponent<UILabel>() : null;
			if ( label ) {
				label.text = rubi;
			}
		} else {
			m_objList[(int)ObjType.NAME].transform.localPosition = m_objList[(int)ObjType.NORUBI_POS].transform.localPosition;
			m_objList[(int)ObjType.RUBI].SetActive(false);
		}
		
		m_phase = Phase.IN;
		m_waitTime = time;
	}
	
	public void PlayOut() {
		// In NONE or OUT nothing happens, so a second call does not restart the out clip.
		switch( m_phase ) {
		case Phase.IN:
		case Phase.LOOP:
			m_animation.Play(@"ui_25_enemy-skill_out");
			m_timer = null;
			m_phase = Phase.OUT;
			break;
		}
	}
	
	public bool IsPlay() {
		return m_phase == Phase.NONE ? false : true;
	}
}
