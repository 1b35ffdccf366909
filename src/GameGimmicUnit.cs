/*
 * Runs a rare-unit pickup that rises and drifts from a raised start point, then hovers with a sine
 * bob. Init resets the scale and hides the model. The first Update after Init shows the model and
 * picks its animation from the first gimmick parameter. While collecting, the bob fades out and
 * the model shrinks. On arrival, the cockpit's unit count rises by one and the pickup sound plays
 * before the phase ends. Release destroys the model.
 */
using UnityEngine;
using Common;
using Game;

//	レアのギミック

//=========================================================================
//=========================================================================
public class GameGimmicUnit : GameGimmickBase
{
    /// <summary>
    /// Indexed by the first gimmick parameter; values of 8 or more use the last entry, and the
    /// first two and last two entries share clips.
    /// </summary>
    private static readonly string[] ANIM_NAME = new string[]
    {
        "kohaku_rare1",
        "kohaku_rare1",
        "kohaku_rare2",
        "kohaku_rare3",
        "kohaku_rare4",
        "kohaku_rare5",
        "kohaku_rare6",
        "kohaku_rare6",
    };

    private static float SCALE = 128f;
    private static float FINAL_SCALE = 64f;
    private static float SIN_SCALE = 10f;

    float scale_ = SCALE;   

    //=========================================================================
    //	コンバインとレアは当たり判定しません
    //=========================================================================
    public override bool isCombine { get { return(false); } }

    public override GameObject modelData { get { return(modelData_); } set { modelData_ = value; } }

    //=========================================================================
    //	最終目標ポジションを取得
    //=========================================================================
	protected override Vector3 GetCollectPos()
    {
		var cockpitPos = cockpitManager.GetGimmickIconPos(GimmickType.Unit);
		// The target takes x from the icon, y as the icon's y minus this gimmick's current y and a
		// 16-unit margin, and z from the current y.
		return (new Vector3(cockpitPos.x, cockpitPos.y - position.y - 16f, position.y));
    }

	//=========================================================================
	//	回収するまで待機するフェーズ
	//=========================================================================
	protected override void PhaseCollectWait()
	{
		DefaultCollectWait();
	}
	
	//=========================================================================
	//	回収するフェーズ
	//=========================================================================
	protected override float PhaseCollect()
	{
		// phase runs from 0 to 1 as the collect move progresses. The bob amplitude fades linearly,
		// while the scale follows a quartic curve, so most of the shrinking comes near the end. At
		// phase 0.5 the amplitude is 5 and the scale is 128 - 64 * 0.0625 = 124.
		float phase = DefaultCollect(4);

		if (phase < 1f)
		{
			sinScale_ = SIN_SCALE * (1f - phase);
			scale_ = SCALE - (SCALE - FINAL_SCALE) * phase * phase * phase * phase;
		}
		else
		{
			sinScale_ = 0f;
			scale_ = FINAL_SCALE;
		}

		modelData_.transform.localScale = Vector3.one * scale_;

		return (phase);
	}

	//=========================================================================
	//	最終目標ポジションに到着、フェーズ終了
	//=========================================================================
	protected override void PhaseCollectEnd()
	{
		var gameCockpitManager = (Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager);
		gameCockpitManager.AddGimmickCount(GimmickType.Unit, 1);
		PlayGimmickGetSe();
		phase = Phase.End;
	}

    //=========================================================================
    //	
    //=========================================================================
    public override void Init()
    {
        base.Init();
        if (modelData_ != null)
        {
            sinScale_ = SIN_SCALE;
            scale_ = SCALE;
			modelData_.transform.localScale = Vector3.one * scale_;
            // The model stays hidden until the first Update, where the animation is chosen.
            // Resetting updateStep_ lets a reused instance run that step again.
            modelData_.SetActive(false);
        }
        updateStep_ = 0;
    }

    //=========================================================================
    //	位置がセットされた直後に呼び出され派生クラス独自の設定
    //=========================================================================
    protected override void SetupTargetPos()
    {
        // Raises the start by 40, then plans a move of 50 up and 10 toward negative z. The z value
        // is clamped so that the end point stays between -100 and SCREEN_TOP.
        m_firstPos.y += 40;
        SetPosition(firstPos);

        this.m_moveTime = COLLECT_FIRST_SPEED_RANDOM_RATE;
        this.m_targetVec = new Vector3(0, 50f, -10f);

        if (firstPos.z + m_targetVec.z > SCREEN_TOP)
        {
            m_targetVec.z = SCREEN_TOP-firstPos.z;
        }

        if (firstPos.z + m_targetVec.z < -100f)
        {
            m_targetVec.z = -100f-firstPos.z;
        }
    }

    //=========================================================================
    //	発生中
    //=========================================================================
    protected override void PhaseOccurrence()
    {
        m_time += Time.deltaTime;

        // Until the move time is reached, rate = m_time / m_moveTime interpolates linearly. Once
        // it is reached, the position snaps to the end point and firstPos is reset to m_settingPos
        // before the Wait phase.
        if (m_time >= m_moveTime)
        {
            SetPosition(firstPos + m_targetVec);

            m_time = 0f;
            m_moveTime = 1f;

            this.firstPos = this.m_settingPos;

            phase = Phase.Wait;
        }
        else
        {
            var rate = m_time / m_moveTime;

			Vector3 pos;

            pos.y = this.firstPos.y + this.m_targetVec.y * rate;
            pos.x = this.firstPos.x + this.m_targetVec.x * rate;
            pos.z = this.firstPos.z + this.m_targetVec.z * rate;

            SetPosition(pos);
        }
    }

    //=========================================================================
    //	待機中
    //=========================================================================
    protected override void PhaseWait()
    {
    }

    //=========================================================================
    //	更新
    //=========================================================================
    public override void Update()
    {
        base.Update();


        float SIN_MOVE_TIME = 1.5f;
		if (modelData_ != null)
		{	
			var pos = position;

			moveTime_ += Time.deltaTime;
			// Subtracting whole periods keeps moveTime_ in [0, 1.5) even after a long frame. rate
			// maps that range to 0 to 2π, so the model bobs by sinScale_ once every 1.5 seconds
			// around the logical position.
			while (moveTime_ >= SIN_MOVE_TIME)
			{
				moveTime_ -= SIN_MOVE_TIME;
			}
			float rate = moveTime_ / SIN_MOVE_TIME * 360f * Mathf.Deg2Rad;

			pos.y += Mathf.Sin(rate) * sinScale_;

			modelData_.transform.localPosition = pos;

			// Runs once after Init. It shows the model and plays the clip for the rarity
			// parameter; with no parameters, no clip is started here.
			if(updateStep_ == 0)
			{
				modelData_.SetActive(true);
				
				//レアの種類によってアニメーション変更
				if(gimmickParams.Length > 0)
				{
					string tmp = gimmickParams[0] < ANIM_NAME.Length ? ANIM_NAME[ gimmickParams[0] ] : ANIM_NAME[ANIM_NAME.Length - 1];
					
					modelData_.animation.Play( tmp );

				}
				updateStep_ ++;
			}
		}
    }

    //=========================================================================
    //=========================================================================
    public override void Release()
    {
        if (modelData_ != null)
        {
            Object.Destroy(modelData_);
            modelData_ = null;
        }
    }

    GameObject modelData_;
    float sinScale_;
    int updateStep_;
    float moveTime_;
};
