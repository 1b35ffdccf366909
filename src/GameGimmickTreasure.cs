/*
 * Handles a treasure chest dropped by an enemy. It places the chest at the drop point and computes
 * a launch speed and angle for a 0.4-second move toward negative z. After a countdown, it plays
 * the chest animation and turns the rewards in dropUnit into new gimmicks through the gimmick
 * manager, logging them in the save data's drop record. One second later it tells the manager to
 * start collecting. The chest then fades over one second and is hidden, and the end phase plays
 * the pickup sound.
 */
using UnityEngine;
using Game;

//	宝箱
public class GameGimmickTreasure : GameGimmickBase
{
    private const float TREASURE_MOVE_TIME = 0.4f;  //	宝箱が放物線を描く時間
    private const float TREASURE_FIRST_HEIGHT = 30f;    //	宝箱の出現位置

    private const float FADE_TIME = 1f;         //	敵コア吸収エフェクトのフェード時間

    private static float SCALE = 200f;
    private static float COLLECT_TIMER = 1f;

    /// <summary>
    /// These offsets are derived from SCALE when the type is initialised. The model sits 50 above
    /// the logical position, and drops spawn 60 above it and 30 toward negative z from
    /// m_settingPos.
    /// </summary>
    private static float POS_OFFSET_Y = SCALE * 0.25f;
    private static float DROP_OFFSET_Y = SCALE * 0.3f;
    private static float DROP_OFFSET_Z = -30f;

    private static float TARGET_FRONT = 20f;

    public INetReqQuests_decideQuest.SEnemyUnit dropUnit
    {
        set { dropUnit_ = value; }
        get { return dropUnit_; }
    }

    //=========================================================================
    //	コンバインとレアキャラは当たり判定しません
    //=========================================================================
    public override bool isCombine
    {
        get { return (false); }
    }

    public override GameObject modelData
    {
        get { return (modelData_); }
        set { modelData_ = value; }
    }
    public GameGimmickManager	gimmickManager	{ set { gimmickManager_ = value; } }

    //=========================================================================
    //	最終目標ポジションを取得
    //=========================================================================
	protected override Vector3 GetCollectPos()
	{
		float   sy = position.y;
		// A fixed screen point whose y is reduced by the current y, with z taken from the current
		// y.
		return(new Vector3(149f, 440f - sy, sy));
	}

    //=========================================================================
    //	最終目標ポジションに到着、フェーズ終了
    //=========================================================================
    protected override void PhaseCollectEnd()
    {
		PlayGimmickGetSe();
        phase = GameGimmickBase.Phase.End;
    }

    //=========================================================================
    //	
    //=========================================================================
    public override void Init()
    {
        base.Init();
        if (modelData_ != null)
        {
            // Sets the model to full scale, turned 180 degrees about y, and sets its animation to
            // the zero frame until PhaseCollectWait plays it.
            modelData_.transform.localScale = new Vector3(SCALE, SCALE, SCALE);
            modelData_.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            modelData_.SetActive(true);
            Utility.setAnimZeroFrame(modelData_.animation, null);
        }

        offsetZ_ = 0f;

        if (modelData_ != null)
        {
	        Vector3 pos = position;
	        pos.y += POS_OFFSET_Y;
	        pos.z += offsetZ_;
            modelData_.transform.localPosition = pos;
        }
    }

    //=========================================================================
    //	位置がセットされた直後に呼び出され派生クラス独自の設定
    //=========================================================================
    protected override void SetupTargetPos()
    {
        // The drop point's x and y become the start's x and z, at a height of 30. The move lasts
        // 0.4 seconds, going 20 toward negative z and down to height 0.
        m_firstPos.x = m_dropPos.x;
        m_firstPos.y = TREASURE_FIRST_HEIGHT;
        m_firstPos.z = m_dropPos.y;
        SetPosition(firstPos);

        this.m_moveTime = TREASURE_MOVE_TIME;
        this.m_targetVec = new Vector3(0f, 0f, -TARGET_FRONT);

        // dsz is taken before y is overwritten, so it is the horizontal distance only, which is
        // 20.
        float dsz = m_targetVec.magnitude;
        this.m_targetVec.y = -firstPos.y;

        float sx2 = dsz * dsz;
        float sy2 = firstPos.y * firstPos.y;

        float ty2 = m_moveTime * m_moveTime;

		float	GRAVITY_ADJ = 1.6e+7f;
        // With these constants, sx2 = 400, sy2 = 900 and ty2 = 0.16. That gives 1300 / 0.16 =
        // 8125, plus 1.6e7 * 0.16 / 4 = 640000, minus GRAVITY * 30; the square root of the result
        // is the launch speed.
        float sppedT = Mathf.Sqrt((sx2 + sy2) / ty2 - GRAVITY * firstPos.y + GRAVITY_ADJ*ty2/4);
		
        m_firstSpeed = sppedT;

        // sin is the horizontal distance over speed times time. m_firstAngleXSin stores sqrt(1 -
        // sin * sin), which is the cosine of that same angle.
        var sin = dsz / (sppedT * m_moveTime);
        m_firstAngleXSin = Mathf.Sqrt(1 - sin * sin);
    }

    //=========================================================================
    //	更新
    //=========================================================================
    public override void Update()
    {
        base.Update();
        if (modelData_ != null)
        {
			Vector3	pos = position;
            pos.y += POS_OFFSET_Y;
            pos.z += offsetZ_;
            modelData_.transform.localPosition = pos;
        }
    }

    //=========================================================================
    //	回収するまで待機するフェーズ
    //=========================================================================
    protected override void PhaseCollectWait()
    {
        // Counts m_time down to zero. At zero it plays the chest animation, spawns the rewards
        // once and enters the collect phase's wait step, with m_time at 0 so that step counts up
        // from there.
        m_time -= Time.deltaTime;

        if (m_time <= 0f)
        {
            m_time = 0f;
            modelData_.animation.Play();

            CreateDrop();

            phase = Phase.Collect;
            collectStep_ = CollectStep.Wait;
        }
    }

    //=========================================================================
    //=========================================================================
    protected override float PhaseCollect()
    {
        offsetZ_ = 1000f; //  宝箱から敵コア吸収エフェクトを上に表示させたいので奥に引っ込めました。

        switch (collectStep_)
        {
            case CollectStep.Wait:
                m_time += Time.deltaTime;

                if (m_time >= COLLECT_TIMER)
                {
                    // After COLLECT_TIMER (1 second), the manager starts collecting with this
                    // chest's collectIndex.
                    gimmickManager_.CollectStart(collectIndex);

                    m_time = 0f;
                    collectStep_ = CollectStep.Fade;
                }
                break;
            case CollectStep.Fade:
                m_time += Time.deltaTime;

                if (m_time < FADE_TIME)
                {
                    var color = modelData_.renderer.material.color;
                    // Alpha falls linearly from 1 to 0 over FADE_TIME; at m_time 0.25 it is 0.75.
                    // When the time is up, the model is hidden and the collect end phase follows.
                    color.a = (FADE_TIME - m_time) / FADE_TIME;
                    modelData_.renderer.material.color = color;
                }
                else
                {
                    modelData_.SetActive(false);
                    phase = Phase.CollectEnd;
                }
                break;
        }

        return ( 0.0f );
    }

    //=========================================================================
    //	ドロップ生成
    //=========================================================================
    private void CreateDrop()
    {
        // With no drop data, the chest spawns nothing but still fades and ends as usual.
        if (dropUnit_ == null)
        {
            return;
        }

        var pos = m_settingPos;
        pos.y += DROP_OFFSET_Y;
        pos.z += DROP_OFFSET_Z;

        // A positive rarity spawns one unit gimmick with the rarity as its only parameter and logs
        // it. Otherwise each entry in treasure_box_items becomes gimmicks according to its uid's
        // table type, and any type not handled below is skipped.
        if (dropUnit_.drop_unit_rarity > 0)
        {
            gimmickManager_.CreateGimmickFromTreasure(GimmickType.Unit, partySide, partyId, pos, 1, new int[] { dropUnit_.drop_unit_rarity });
			Common.GlobalWork.s_gameSaveData.m_dropData.AddUnit(dropUnit_.drop_unit_rarity);
        }
        else
        {
            foreach (var value in dropUnit_.treasure_box_items)
            {
                switch (Common.GlobalWork.GetMasterTblUniqueID(value.uid))
                {
                    case Common.GlobalWork.MasterTblUniqueID.Hawk:
                        if (value.disp_amount > 1)
                        {
                            // Splits amount over disp_amount pieces: disp_amount - 1 pieces get
                            // the truncated share and one piece gets the rest, so the total equals
                            // amount. For example, 10 over 3 pieces gives 3, 3 and 4. Money below
                            // is split the same way.
                            var hawkAmount = value.amount / value.disp_amount;
                            gimmickManager_.CreateGimmickFromTreasure(GimmickType.Food, partySide, partyId, pos, value.disp_amount - 1, new int[] { hawkAmount });
                            gimmickManager_.CreateGimmickFromTreasure(GimmickType.Food, partySide, partyId, pos, 1, new int[] {
                            value.amount - hawkAmount * (value.disp_amount-1)
                        });
                        }
                        else
                        {
                            gimmickManager_.CreateGimmickFromTreasure(GimmickType.Food, partySide, partyId, pos, 1, new int[] { value.amount });
                        }
						Common.GlobalWork.s_gameSaveData.m_dropData.AddHawk(value.amount);
                        break;

                    case Common.GlobalWork.MasterTblUniqueID.Money:
                        if (value.disp_amount > 1)
                        {
                            var moneyAmount = value.amount / value.disp_amount;
                            gimmickManager_.CreateGimmickFromTreasure(GimmickType.Money, partySide, partyId, pos, value.disp_amount - 1, new int[] { moneyAmount });
                            gimmickManager_.CreateGimmickFromTreasure(GimmickType.Money, partySide, partyId, pos, 1, new int[] {
                            value.amount - moneyAmount * (value.disp_amount-1)
                        });
                        }
                        else
                        {
                            gimmickManager_.CreateGimmickFromTreasure(GimmickType.Money, partySide, partyId, pos, 1, new int[] { value.amount });
                        }
						Common.GlobalWork.s_gameSaveData.m_dropData.AddMoney(value.amount);
                        break;

                    case Common.GlobalWork.MasterTblUniqueID.Item:
                        // Spawns one material gimmick whose parameter is image_no. The drop record
                        // gets image_no as both of its first two arguments and the icon name
                        // looked up from uid.
                        gimmickManager_.CreateGimmickFromTreasure(GimmickType.Material, partySide, partyId, pos, 1, new int[] { value.image_no });
						{
		                    string icon = GameManager.getUniqueIdToIconName(value.uid, 0);
						    Common.GlobalWork.s_gameSaveData.m_dropData.AddItem(value.image_no, value.image_no, icon);
						}
                        break;

                    case Common.GlobalWork.MasterTblUniqueID.Crystal:
                        // The low 16 bits of uid choose crystal (1) or heart (2), spawning
                        // disp_amount of them with no parameters. Other values spawn nothing, and
                        // neither case writes to the drop record.
                        switch (value.uid & 0xffff)
                        {
                            case 1:
                                gimmickManager_.CreateGimmickFromTreasure(GimmickType.Crystal, partySide, partyId, pos, value.disp_amount, new int[] { });
                                break;

                            case 2:
                                gimmickManager_.CreateGimmickFromTreasure(GimmickType.Heart, partySide, partyId, pos, value.disp_amount, new int[] { });
                                break;
                        }
                        break;                        
                }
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

    private enum CollectStep
    {
        Wait,
        Fade
    }

    GameObject 	        modelData_;
    /// <summary>
    /// This must be set through gimmickManager before the chest is collected, since PhaseCollect
    /// and CreateDrop call it.
    /// </summary>
    GameGimmickManager	gimmickManager_;

    INetReqQuests_decideQuest.SEnemyUnit dropUnit_;
    /// <summary>
    /// Added to the model's z in Update; it is 0 after Init and 1000 once collecting starts.
    /// </summary>
    float offsetZ_;

    CollectStep collectStep_ = CollectStep.Wait;
};
