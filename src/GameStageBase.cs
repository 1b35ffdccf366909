/*
 * Runs the display of one stage model and its transitions through a phase state machine that the
 * owner advances by calling Update each frame. FadeIn and FadeOut ramp the alpha of every cached
 * MeshRenderer over a set time. WaitOut hides the model after a delay. Scroll plays position-x
 * animations that slide the current model out and a clone in, then promotes the clone. SetVisible
 * is where every transition settles: it restores alpha, positions and phase. modelData must be
 * assigned before Init, and CreateBothEnds called after Init, because Init deactivates the model
 * and clears the both-ends flag.
 */
using UnityEngine;

/// <summary>
/// ステージ基盤
/// </summary>
public class GameStageBase : GameObj
{
    /// <summary>状態</summary>
    enum Phase
    {
        /// <summary>見えない</summary>
        Invisible = 0,
        /// <summary>待機</summary>
        Wait,
        /// <summary>スクロール</summary>
        Scroll,
        /// <summary>フェードアウト</summary>
        FadeOut,
        /// <summary>フェードイン</summary>
        FadeIn,
        /// <summary>待機後非表示</summary>
        WaitOut,

        /// <summary>最大値</summary>
        Max,
    }

    //モデルパーツ
    private GameObject m_modelData;
    /// <summary>
    /// Clone made by Scroll that slides in. When the scroll animation ends it replaces m_modelData,
    /// and the field is set back to null.
    /// </summary>
    private GameObject m_nextModelData;
	/// <summary>
	/// Set only by CreateBothEnds and cleared by Init. It decides whether Scroll also animates the
	/// left and right copies and offsets the clone.
	/// </summary>
	private bool m_bBothEnds;		// 前後に繋げる
    private GameObject m_leftModelData;
    private GameObject m_rightModelData;

	/// <summary>
	/// Filled by the matching property setters. The left and right arrays stay null until
	/// CreateBothEnds assigns those models, which is why the fade code checks them for null.
	/// </summary>
	private MeshRenderer[] m_meshRenderer;		//表示用
	private MeshRenderer[] m_leftMeshRenderer;	//表示用
	private MeshRenderer[] m_rightMeshRenderer;	//表示用

	//変数
	private Phase m_phase;			//状態
	/// <summary>
	/// Duration in seconds shared by FadeIn, FadeOut and WaitOut. With a time of 0, the first
	/// Update already has m_timer &gt;= m_timeMax, so the transition settles before any division
	/// happens.
	/// </summary>
	private float m_timeMax;		//フェードタイム
	private float m_timer;			//タイマー
	private GameStageManager.Direction m_direction;//スクロール方向
	/// <summary>
	/// Tint kept apart from alpha so fades and SetVisible reapply the same colour. Init starts it
	/// at white and SetColor changes it.
	/// </summary>
	private float m_color_r;
	private float m_color_g;
	private float m_color_b;

	/// <summary>モデルデータ取得</summary>
	public GameObject modelData 
	{
		get{ return m_modelData; }
		set
		{
			m_modelData = value;
			
			// Re-collects the renderers each time a model is assigned, including when Update
			// promotes the scroll clone. The value must be non-null because the call is made on it
			// directly.
			m_meshRenderer = m_modelData.GetComponentsInChildren<MeshRenderer>();
		}
	}
	
	public GameObject leftModelData
	{
		get{ return m_leftModelData; }
		set
		{
			m_leftModelData = value;
			
			// Same caching for the left copy, which is only assigned by CreateBothEnds.
			m_leftMeshRenderer = m_leftModelData.GetComponentsInChildren<MeshRenderer>();
		}
	}
	public GameObject rightModelData
	{
		get{ return m_rightModelData; }
		set
		{
			m_rightModelData = value;
			
			// Same caching for the right copy, which is only assigned by CreateBothEnds.
			m_rightMeshRenderer = m_rightModelData.GetComponentsInChildren<MeshRenderer>();
		}
	}
	
	
	/// <summary>プロセス描画前初期化</summary>
	public override void Init()
	{
		//非表示
		m_modelData.SetActive(false);

		// Needs modelData assigned already. m_phase is not set here, so it keeps its default value
		// Invisible.
		m_color_r = 1f;
		m_color_g = 1f;
		m_color_b = 1f;

		// Any earlier CreateBothEnds is forgotten here, so the manager must call it after Init.
		m_bBothEnds = false;
	}
	
	/// <summary>プロセス更新フェーズ</summary>
	public override void Update() 
	{
		// Invisible and Wait are idle states. Every other phase ends by calling SetVisible, which
		// moves the phase to Wait or Invisible.
		switch (m_phase)
		{
		case Phase.Invisible:	//見えない
			break;
			
		case Phase.Wait:			//待機
			break;
			
		case Phase.Scroll:		//スクロール
			//アニメーションが終わったら戻す
			if (m_modelData.animation.isPlaying == false)
			{
				// Only the main model's animation is checked. The clone and the neighbours play
				// clips of the same length, so they are treated as finished too. The old model is
				// destroyed and the clone promoted, and the setter re-caches its renderers.
				Object.Destroy(m_modelData);
				modelData = m_nextModelData;
				m_nextModelData = null;
				
				// Snaps the promoted clone and the neighbours back to x 0, -1 and +1, sets full
				// alpha and enters Wait.
				SetVisible(true);
			}
			break;
			
		case Phase.FadeIn:		//フェードイン
			
			//タイマー更新
			m_timer += Time.deltaTime;
			// Alpha rises linearly. With a time of 0.25 and m_timer at 0.1, alpha is 0.1 / 0.25 =
			// 0.4. Once the time is reached, SetVisible(true) sets alpha to 1.
			if (m_timer >= m_timeMax)
			{//指定タイムを超えたら
				
				SetVisible(true);
			}
			else
			{
				//透明度更新
				float alpha = m_timer / m_timeMax;

				foreach (MeshRenderer mr in m_meshRenderer)
				{
					mr.material.color = new Color(m_color_r, m_color_g, m_color_b, alpha);
				}
				if (m_leftMeshRenderer != null)
				{
					foreach (MeshRenderer mr in m_leftMeshRenderer)
					{
						mr.material.color = new Color(m_color_r, m_color_g, m_color_b, alpha);
					}
				}
				if (m_rightMeshRenderer != null)
				{
					foreach (MeshRenderer mr in m_rightMeshRenderer)
					{
						mr.material.color = new Color(m_color_r, m_color_g, m_color_b, alpha);
					}
				}
			}
			break;
			
		case Phase.FadeOut:		//フェードアウト
			
			//タイマー更新
			m_timer += Time.deltaTime;
			
			// Alpha falls linearly as 1 - m_timer / m_timeMax. With m_timer 0.1 of 0.25, alpha is
			// 0.6. Once the time is reached, the model is hidden and the phase becomes Invisible.
			if (m_timer >= m_timeMax)
			{//指定タイムを超えたら
				
				SetVisible(false);
			}
			else
			{
				//透明度を下げる
				float alpha = 1f - (m_timer / m_timeMax);
				
				foreach (MeshRenderer mr in m_meshRenderer)
				{
					mr.material.color = new Color(m_color_r, m_color_g, m_color_b, alpha);
				}
				if (m_leftMeshRenderer != null)
				{
					foreach (MeshRenderer mr in m_leftMeshRenderer)
					{
						mr.material.color = new Color(m_color_r, m_color_g, m_color_b, alpha);
					}
				}
				if (m_rightMeshRenderer != null)
				{
					foreach (MeshRenderer mr in m_rightMeshRenderer)
					{
						mr.material.color = new Color(m_color_r, m_color_g, m_color_b, alpha);
					}
				}
			}
			break;

		case Phase.WaitOut:			//待機後非表示
			
			//タイマー更新
			m_timer += Time.deltaTime;
			// The model stays fully opaque for the whole wait and is then hidden at once.
			if (m_timer >= m_timeMax)
			{//指定タイムを超えたら
				
				SetVisible(false);
			}
			break;
		}
	}
	
	/// <summary>表示設定</summary>
	/// <param name="visible">true:表示 false:非表示</param>
	public void SetVisible(bool visible)
	{
		// Shows the main model and any neighbours at full alpha with the stored tint.
		if (visible)
		{//表示
			
			//モデル表示
			m_modelData.SetActive(true);
			Color color = new Color(m_color_r, m_color_g, m_color_b, 1f);
			foreach (MeshRenderer mr in m_meshRenderer)
			{
				mr.material.color = color;
			}
			
			if (m_leftModelData != null)
			{
				m_leftModelData.SetActive(true);
				if (m_leftMeshRenderer != null)
				{
					foreach (MeshRenderer mr in m_leftMeshRenderer)
					{
						mr.material.color = color;
					}
				}
			}
			if (m_rightModelData != null)
			{
				m_rightModelData.SetActive(true);
				if (m_rightMeshRenderer != null)
				{
					foreach (MeshRenderer mr in m_rightMeshRenderer)
					{
						mr.material.color = color;
					}
				}
			}
			
			//位置リセット
			Vector3 pos = m_modelData.transform.localPosition;
			// Resets only x, keeping y and z. This undoes the ±1 shift left by a scroll animation
			// and places the neighbours on either side.
			pos.x = 0;
			m_modelData.transform.localPosition = pos;
			
			//左モデル
			if (m_leftModelData != null)
			{
				pos = m_leftModelData.transform.localPosition;
				pos.x = -1;
				m_leftModelData.transform.localPosition = pos;
			}
			
			//右モデル
			if (m_rightModelData != null)
			{
				pos = m_rightModelData.transform.localPosition;
				pos.x = 1;
				m_rightModelData.transform.localPosition = pos;
			}
			
			//状態設定
			DeleteAnimation();
			// Wait means visible and idle, so IsMove returns false.
			m_phase = Phase.Wait;
		}
		else
		{//非表示
			
			//アニメーション削除
			DeleteAnimation();
			
			//モデル非表示
			m_modelData.SetActive(false);

			// Zero alpha here means a later FadeIn's own per-frame alpha is what brings the model
			// back into view.
			Color color = new Color(m_color_r, m_color_g, m_color_b, 0f); 
			foreach (MeshRenderer mr in m_meshRenderer)
			{
				mr.material.color = new Color(m_color_r, m_color_g, m_color_b, 0f);
			}
			
			if (m_leftModelData != null)
			{
				m_leftModelData.SetActive(false);
				if (m_leftMeshRenderer != null)
				{
					foreach (MeshRenderer mr in m_leftMeshRenderer)
					{
						mr.material.color = color;
					}
				}
			}
			if (m_rightModelData != null)
			{
				m_rightModelData.SetActive(false);
				if (m_rightMeshRenderer != null)
				{
					foreach (MeshRenderer mr in m_rightMeshRenderer)
					{
						mr.material.color = color;
					}
				}
			}
			
			// Makes IsVisible false, so FadeOut, WaitOut and Scroll will first call
			// SetVisible(true).
			m_phase = Phase.Invisible;
		}
	}
	
	/// <summary>表示中を取得</summary>
	/// <returns>true:表示中</returns>
	public bool IsVisible()
	{
		// True in every phase except Invisible, including FadeOut and WaitOut while the model is
		// still on screen.
		return (m_phase != Phase.Invisible);
	}
	
	/// <summary>スクロール</summary>
	/// <param name="direction">方向</param>
	/// <param name="time">時間(sec)</param>
	public void Scroll(GameStageManager.Direction direction, float time)
	{
		//表示確認
		if (IsVisible() == false)
		{
			// Must happen before the clone is made, so the clone copies the reset position at x 0.
			SetVisible(true);
		}
		
		//スクロール情報
		m_direction = direction;
		
		//複製
		if (m_nextModelData != null)
		{
			// A clone left over from a scroll that had not finished is destroyed before a new one
			// is made.
			Object.Destroy(m_nextModelData);
		}
		// The clone copies the main model's parent and local transform, so it starts exactly on
		// top of the model it will replace.
		m_nextModelData = Object.Instantiate(m_modelData) as GameObject;
		m_nextModelData.name = m_modelData.name;
		m_nextModelData.transform.parent        = m_modelData.transform.parent;
		m_nextModelData.transform.localPosition = m_modelData.transform.localPosition;
		m_nextModelData.transform.localRotation = m_modelData.transform.localRotation;
		m_nextModelData.transform.localScale    = m_modelData.transform.localScale;
		
		//アニメーション再生
		string ua = CreateOutAnimation(m_modelData, direction, time, 0);
		modelData.animation.Play(ua);
		
		// With both ends, the neighbours slide along with the main model. Example for Left: the
		// main model goes 0 to -1, the left copy -1 to -2 and the right copy 1 to 0. The clone,
		// with offset 1, goes 2 to 1. When the scroll finishes, SetVisible(true) moves everything
		// back to 0, -1 and +1.
		if (m_bBothEnds)
		{
			ua = CreateOutAnimation(m_leftModelData, direction, time, -1);
			m_leftModelData.animation.Play(ua);
			ua = CreateOutAnimation(m_rightModelData, direction, time, 1);
			m_rightModelData.animation.Play(ua);
			
			float offsetX = 0;
			switch (m_direction)
			{
			case GameStageManager.Direction.Left:
				offsetX = 1f;
				break;
			case GameStageManager.Direction.Right:
				offsetX = -1f;
				break;
			}
			ua = CreateInAnimation(m_nextModelData, direction, time, offsetX);
			m_nextModelData.animation.Play(ua);
		}
		else
		{
			// Without neighbours, for Left the main model goes 0 to -1 while the clone comes in
			// from 1 to 0.
			ua = CreateInAnimation(m_nextModelData, direction, time, 0);
			m_nextModelData.animation.Play(ua);
		}
		
		//状態設定
		m_phase = Phase.Scroll;
	}

	/// <summary>前後への繋ぎを作成</summary>
    public void CreateBothEnds()
	{
		// Call after Init, which clears this flag. Each copy is a clone of the main model placed
		// one local unit to one side.
		m_bBothEnds = true;

		GameObject model = Object.Instantiate(m_modelData) as GameObject;
		model.name = m_modelData.name;
        model.transform.parent = m_modelData.transform.parent;
        Vector3 dummyVector = m_modelData.transform.localPosition;
        --dummyVector.x;
        model.transform.localPosition = dummyVector;
        model.transform.localRotation = m_modelData.transform.localRotation;
        model.transform.localScale = m_modelData.transform.localScale;
        // Assigning through the property caches the copy's renderers, which fades and SetColor
        // rely on.
        leftModelData = model;
		
		//右モデル
		model = Object.Instantiate(m_modelData) as GameObject;
		model.name = m_modelData.name;
        model.transform.parent = m_modelData.transform.parent;
        dummyVector = m_modelData.transform.localPosition;
        dummyVector.x++;
        model.transform.localPosition = dummyVector;
        model.transform.localRotation = m_modelData.transform.localRotation;
        model.transform.localScale = m_modelData.transform.localScale;
		rightModelData = model;
	}

	//フェードイン/フェードアウト
	
	/// <summary>フェードイン</summary>
	/// <param name="time">時間(sec)</param>
	public void FadeIn(float time)
	{
		//表示確認
		if (IsVisible())
		{
			// Hiding first zeroes alpha and leaves the phase Invisible, so the fade starts from a
			// clean state. Positions are not reset here.
			SetVisible(false);
		}
		
		//表示
		m_modelData.SetActive(true);
		if (m_leftModelData != null)
		{
			m_leftModelData.SetActive(true);
		}
		if (m_rightModelData != null)
		{
			m_rightModelData.SetActive(true);
		}
		
		// The timer restarts from 0. The models are now active but transparent until Update raises
		// alpha.
		m_timeMax = time;
		m_timer = 0;
		
		m_phase = Phase.FadeIn;
	}
	
	/// <summary>フェードアウト</summary>
	/// <param name="time">時間(sec)</param>
	public void FadeOut(float time)
	{
		//表示確認
		if (IsVisible() == false)
		{
			// Makes the model opaque and resets its positions so the fade starts from full alpha.
			SetVisible(true);
		}
		
		m_timeMax = time;
		m_timer = 0;
		
		m_phase = Phase.FadeOut;
	}
	
	/// <summary>待機後非表示</summary>
	/// <param name="time">時間(sec)</param>
	public void WaitOut(float time)
	{
		//表示確認
		if (IsVisible() == false)
		{
			SetVisible(true);
		}
		
		m_timeMax = time;
		m_timer = 0;
		
		m_phase = Phase.WaitOut;
	}

	/// <summary>移動中確認</summary>
	/// <returns>true:移動中</returns>
	public bool IsMove()
	{
		// True in Scroll, FadeIn, FadeOut and WaitOut. The manager reads this to decide when its
		// own Move phase ends.
		if (m_phase == Phase.Wait) {return false;}
		if (m_phase == Phase.Invisible) {return false;}
		
		return true;
	}



	// アニメーション
	//--------------------------------------------------------------------//
	
	/// <summary>アニメーション作成 退場用</summary>
	/// <param name="obj">オブジェクト</param>
	/// <param name="direction">方向</param>
	/// <param name="time">再生時間</param>
	/// <param name="offsetX">位置オフセット</param>
	/// <returns>トラック名</returns>
	private string CreateOutAnimation(GameObject obj, GameStageManager.Direction direction, float time, float offsetX)
	{
		//アニメーション
		if (!obj.animation)
		{
			// Adds the legacy Animation component on first use, because Scroll calls Play on
			// obj.animation.
			obj.AddComponent<Animation> ();
		}
		// The old clip is removed so each call installs a curve for the current time and
		// direction. A clone may already carry clips copied from its source.
		if (obj.animation.GetClip("____Out") != null)
		{
			obj.animation.RemoveClip("____Out");
		}
		
		AnimationClip clip;
		AnimationCurve curve;
		
		//位置X
		float endX = 0;
		switch (direction)
		{
		// Any direction other than Left or Right, such as Max, gives endX 0, so the object does
		// not move.
		default:	endX = 0; break;
		case GameStageManager.Direction.Left: endX = -1; break;
		case GameStageManager.Direction.Right: endX = 1; break;
		}
		clip = new AnimationClip();
		// Eases x from offsetX to endX + offsetX over the given time. For Right with offset -1,
		// the left copy moves from -1 to 0.
		curve = AnimationCurve.EaseInOut(0, 0+offsetX, time, endX+offsetX);
		// The empty path targets the object's own Transform, and only localPosition.x is driven.
		clip.SetCurve("", typeof(Transform), "localPosition.x", curve);
		obj.animation.AddClip(clip, "____Out");
		
		return "____Out";
	}

	/// <summary>アニメーション作成 入場用</summary>
	/// <param name="obj">オブジェクト</param>
	/// <param name="direction">方向</param>
	/// <param name="time">再生時間</param>
	/// <param name="offsetX">位置オフセット</param>
    /// <returns>トラック名</returns>
	private string CreateInAnimation(GameObject obj, GameStageManager.Direction direction, float time, float offsetX)
	{
		//アニメーション
		if (!obj.animation)
		{
			obj.AddComponent<Animation> ();
		}
		if (obj.animation.GetClip("____In") != null)
		{
			obj.animation.RemoveClip("____In");
		}
		
		AnimationClip clip;
		AnimationCurve curve;
		
		//位置X
		float startX = 0;
		switch (direction)
		{
		default:	startX = 0; break;
		// The incoming model starts on the opposite side to the direction of travel. For Left it
		// goes from +1 to 0, plus offsetX.
		case GameStageManager.Direction.Left: startX = 1; break;
		case GameStageManager.Direction.Right: startX = -1; break;
		}
		clip = new AnimationClip();
		curve = AnimationCurve.EaseInOut(0, startX+offsetX, time, 0+offsetX);
		clip.SetCurve("", typeof(Transform), "localPosition.x", curve);
		obj.animation.AddClip(clip, "____In");
		
		return "____In";
	}

    /// <summary>アニメーション削除</summary>
    private void DeleteAnimation()
    {
    }

    /// <summary>レイヤー設定</summary>
    /// <param name="layer">レイヤー</param>
    public void SetLayer(Common.GlobalWork.LayerID layer)
    {
		// The main model is made active for this call and its earlier active state is restored
		// afterwards. The left and right copies are not changed.
		bool active = m_modelData.activeSelf;
		if(!active)
		{
			m_modelData.SetActive(true);
		}
        Utility.changeLayer(m_modelData, (int)layer);
		if(!active)
		{
			m_modelData.SetActive(false);
		}
    }

	//--------------------------------------------------------------------//

	/// <summary>色設定</summary>
	/// <param name="r">赤</param>
	/// <param name="g">緑</param>
	/// <param name="b">青</param>
	public void SetColor(float r, float g, float b)
	{
		// Stores the tint so later fades and SetVisible keep it, and applies it at once with alpha
		// 1. During a fade, the next Update sets alpha again.
		m_color_r = r;
		m_color_g = g;
		m_color_b = b;

		Color color = new Color(m_color_r, m_color_g, m_color_b, 1f); 
		foreach (MeshRenderer mr in m_meshRenderer)
		{
			mr.material.color = color;
		}
		
		if (m_leftMeshRenderer != null)
		{
			foreach (MeshRenderer mr in m_leftMeshRenderer)
			{
				mr.material.color = color;
			}
		}
		if (m_rightMeshRenderer != null)
		{
			foreach (MeshRenderer mr in m_rightMeshRenderer)
			{
				mr.material.color = color;
			}
		}
	}
}
