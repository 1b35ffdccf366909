/*
 * Shared base for cockpit UI pieces. It keeps the GameObject that each piece drives, the party
 * side and character it belongs to, and an end flag. It also runs a screen-shake helper.
 * SetQuakeObject records which object shakes and where it rests. SetQuake arms a duration and
 * strength. UpdateQuake, called once per frame, moves the object by a random offset and puts it
 * back at its rest position when the time runs out. WidgetDepth keeps an NGUI widget's depth as a
 * fixed base plus an adjustable offset.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Game;

public class GameCockpitBase : GameObj
{
	/// <summary>
	/// The base depth is read from the widget when it is assigned, and depth is an offset added to
	/// it. For example, a widget at depth 10 with depth set to 3 draws at 13. An offset set before
	/// any widget is assigned is applied once a widget arrives.
	/// </summary>
	public class WidgetDepth
	{
		private int m_baseDepth;
		private int m_depth;
		private UIWidget m_widget;
		public int depth {
			get {	return m_depth;		}
			set {
				m_depth = value;
				if(m_widget) {
					m_widget.depth = m_baseDepth + m_depth;
				}
			}
		}
		public UIWidget widget {
			get { return m_widget;	}
			set {
				// Assigning null or the widget already held is ignored, so the base depth is not
				// captured a second time.
				if (value && m_widget != value) {
					m_widget = value;
					m_baseDepth = m_widget.depth;
					m_widget.depth = m_baseDepth + m_depth;
				}
			}
		}
	}

	/// <summary>
	/// Pairs a shaking object with the local position it returns to when the shake ends.
	/// </summary>
	public class QuakeObject {
		public GameObject obj;
		public Vector3 basePos;
	}

	protected Vector3 m_pos;
	protected GameObject m_object;
	protected GlobalWork.PartyCharaID				m_playerId;
	protected GlobalWork.PartySideType				m_partyType;
	protected Animation m_animation;

	protected float m_quakeTime;
	protected float m_quakeForce;
	protected List<QuakeObject> m_quakeObject;

	protected int m_generatePlayerIndex;

	protected bool m_bEnd = false;

	public int generatePlayerIndex {
		get {
			return m_generatePlayerIndex;
		}
		set {
			m_generatePlayerIndex = value;
		}
	}

	public GameCockpitBase(GameObject obj, Common.GlobalWork.PartyCharaID playerId, Common.GlobalWork.PartySideType partyType)
	{
		m_object = obj;
		m_playerId = playerId;
		m_partyType = partyType;
		m_bEnd = false;
		m_quakeTime = 0.0f;
		m_quakeForce = 0.0f;
		// The quake list is created only by the parameterless constructor.
		m_quakeObject = null;

		// The starting local position is kept so subclasses can read it later.
		m_pos = m_object.transform.localPosition;
	}

	public GameCockpitBase()
	{
		m_object = null;
		m_bEnd = false;
		m_quakeTime = 0.0f;
		m_quakeForce = 0.0f;
		// Subclass constructors that do not call the other base constructor run this one, so they
		// get an empty quake list.
		m_quakeObject = new List<QuakeObject>();
		m_quakeObject.Clear();
	}

	public bool isEnd { 
		get {
			return m_bEnd;
		} 
	}

	public bool isActive {
		get {
			// Reads activeSelf, so m_object must already be set.
			return m_object.activeSelf;
		}
	}

	protected void SetQuakeObject(GameObject obj)
	{
		// The list always ends up holding at most one object. Passing null empties it, which makes
		// UpdateQuake do nothing.
		m_quakeObject.Clear();
		if (obj != null)
		{
			QuakeObject o = new QuakeObject();
			o.obj = obj;
			o.basePos = obj.transform.localPosition;
			m_quakeObject.Add(o);
		}
	}

	// Bossが初期化時に動くから、動かす前の座標を記録するためのメソッド
	protected void RecalculateQuakeObjBasePos()
	{
		foreach (QuakeObject o in m_quakeObject)
		{
			// Takes each object's current position as its new rest position, replacing the one
			// captured in SetQuakeObject.
			o.basePos = o.obj.transform.localPosition;
		}
	}

	/// <summary>
	/// Time is in seconds and counts down in UpdateQuake. Force is the largest offset on each of X
	/// and Y. A new call overwrites any shake still running.
	/// </summary>
	public void SetQuake(float time, float force)
	{
		m_quakeTime = time;
		m_quakeForce = force;
	}

	protected void UpdateQuake()
	{
		if (m_quakeObject.Count > 0 && m_quakeTime > 0.0f)
		{
			m_quakeTime -= Time.deltaTime;
			// One random offset is shared by every listed object in a frame. Z stays at the rest
			// value.
			Vector3 offset = new Vector3(UnityEngine.Random.Range(-m_quakeForce, m_quakeForce), UnityEngine.Random.Range(-m_quakeForce, m_quakeForce), 0.0f);
			for (int i = 0; i < m_quakeObject.Count; i++)
			{
				QuakeObject o = m_quakeObject[i];
				// On the frame the timer reaches zero or below, objects snap back to rest, and
				// later frames skip the whole block. For example, time 0.1 with 0.05 s frames
				// gives one shaken frame, then a reset on the second.
				if (m_quakeTime > 0.0f)
				{
					o.obj.transform.localPosition = (o.basePos + offset);
				}
				else
				{
					o.obj.transform.localPosition = o.basePos;
				}
			}
		}
	}

	/// <summary>
	/// Empty hooks that subclasses override to react when a cut-in pauses or resumes the cockpit.
	/// </summary>
	public virtual void CutInPause()
	{
	}

	public virtual void CutInResume()
	{
	}
}
