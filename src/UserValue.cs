using UnityEngine;

//------------------------------------------------------------------------------
/// <remarks>
/// 時間で変化する値
/// タイマー、補間（開始値→終了値）、ランダム揺れ（シェイク）の3通りに使う
/// update() を毎フレーム呼ぶと Time.deltaTime だけ進む
/// </remarks>
//------------------------------------------------------------------------------
public class UserValue
{
	private enum Mode
	{
		None = 0,	///< 固定値
		Timer,		///< タイマー
		Inter,		///< 補間
		Random,		///< ランダム揺れ
	}

	private Mode	m_mode;
	private float	m_value;		///< 現在値
	private float	m_start;		///< 補間の開始値 / 揺れの最小値
	private float	m_end;			///< 補間の終了値 / 揺れの最大値
	private float	m_time;			///< 経過時間
	private float	m_timeMax;		///< 終了時間 / 揺れの切り替え間隔

	public UserValue()
	{
		initialize();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void initialize()
	{
		m_mode		= Mode.None;
		m_value		= 0.0f;
		m_start		= 0.0f;
		m_end		= 0.0f;
		m_time		= 0.0f;
		m_timeMax	= 0.0f;
	}

	/// <summary>
	/// 値を直接設定（動きは止まる）
	/// </summary>
	public void set( float value )
	{
		m_mode		= Mode.None;
		m_value		= value;
		m_time		= 0.0f;
		m_timeMax	= 0.0f;
	}

	public float get()
	{
		return m_value;
	}

	public int getI()
	{
		// Truncates toward zero: 2.9 gives 2, -2.9 gives -2.
		return (int)m_value;
	}

	/// <summary>
	/// タイマー開始（値は経過時間）
	/// </summary>
	public void setTimer( float time )
	{
		m_mode		= Mode.Timer;
		m_value		= 0.0f;
		m_time		= 0.0f;
		m_timeMax	= time;
	}

	/// <summary>
	/// start から end へ time 秒かけて補間
	/// </summary>
	public void setInterParam( float start, float end, float time )
	{
		m_mode		= Mode.Inter;
		m_start		= start;
		m_end		= end;
		m_time		= 0.0f;
		m_timeMax	= time;
		// A time of zero or less lands on end at once, and isEnd is true straight away.
		m_value		= ( time > 0.0f ) ? start : end;
	}

	/// <summary>
	/// min～max のランダム値を delta 秒ごとに引き直す（stop まで続く）
	/// </summary>
	public void setRandomParam( float min, float max, float delta )
	{
		m_mode		= Mode.Random;
		m_start		= min;
		m_end		= max;
		m_time		= 0.0f;
		m_timeMax	= delta;
		m_value		= UnityEngine.Random.Range( min, max );
	}

	/// <summary>
	/// 停止（値は0に戻る）
	/// </summary>
	public void stop()
	{
		m_mode		= Mode.None;
		m_value		= 0.0f;
		m_time		= 0.0f;
		m_timeMax	= 0.0f;
	}

	/// <summary>
	/// 時間切れ（ランダム揺れは止めるまで終わらない）
	/// </summary>
	public bool isEnd()
	{
		if( m_mode == Mode.Random ){
			return false;
		}
		// Also true for Mode.None, where both values are zero after set or stop; isPlay checks the
		// mode first.
		return ( m_time >= m_timeMax );
	}

	/// <summary>
	/// 動作中か
	/// </summary>
	public bool isPlay()
	{
		if( m_mode == Mode.None ){
			return false;
		}
		return !isEnd();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void update()
	{
		switch( m_mode ){
		case Mode.Timer:
			// Clamped so the timer stops at timeMax: 0.98 plus a 0.033 frame gives 1.0 when
			// timeMax is 1.0.
			m_time	= Mathf.Min( m_time + Time.deltaTime, m_timeMax );
			m_value	= m_time;
			break;
		case Mode.Inter:
			m_time	= Mathf.Min( m_time + Time.deltaTime, m_timeMax );
			// Example: 0 to 10 over 2 seconds gives 2.5 at 0.5 seconds.
			m_value	= ( m_timeMax > 0.0f ) ? Mathf.Lerp( m_start, m_end, m_time / m_timeMax ) : m_end;
			break;
		case Mode.Random:
			m_time += Time.deltaTime;
			// Leftover time is dropped, and at most one value is drawn per frame even when delta
			// is shorter than a frame.
			if( m_time >= m_timeMax ){
				m_time	= 0.0f;
				m_value	= UnityEngine.Random.Range( m_start, m_end );
			}
			break;
		}
	}
}
