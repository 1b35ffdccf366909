/*
 * Plays a raid result presentation and damage ranking of up to five players, with a boss summary.
 * initialize asks the owning screen for rank data and screen type, fills each ranking row and the
 * boss stats, then picks a start step. update runs an eStep state machine each frame: an "Init"
 * step starts animations or objects, and the next step polls until they finish. While in Wait,
 * button input stored by sendButtonMessage decides what happens after the out animations. A
 * selected player leads to a profile view and then a replay of the total-in sequence; a tap sends
 * Next to the screen. Icon textures loaded during initialize are freed in release.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class objectRaidResultRank : Base2DObject
{
	/// <summary>
	/// Sound cue played through the sound manager once all three boss-in animations have finished.
	/// </summary>
	private const int SE_CUE_ID = 147;
	private const int RANK_MAX = 5;

	/// <summary>
	/// Values index the managed objects registered from szUiObjectName, so entries must stay in the
	/// same order as that array. Max has no array entry and serves in RANK_LIST as the marker for
	/// "no object".
	/// </summary>
	private enum EUiObject
	{
		UI_15_raid_result_window,
		damage_ranking_window,
		boss_pos,
		UI_15_raid_result_win,
		raid_boss_texture,
		result_clear_Button,
		defeat_shake,
		raid_boss,
		raid_boss_window,
		raid_result_info,
		defeat_sign,

		_1st_damage_ani,
		_1st_damage,
		_1st_player_lv,
		_1st_player_name,
		_1st_unit_icon,
		_1st_gain_pt,
		_1st_pt_contribution,
		_2nd_damage,
		_2nd_player_lv,
		_2nd_player_name,
		_2nd_unit_icon,
		_2nd_gain_pt,
		_2nd_pt_contribution,
		_3rd_damage,
		_3rd_player_lv,
		_3rd_player_name,
		_3rd_unit_icon,
		_3rd_gain_pt,
		_3rd_pt_contribution,
		_4th_damage,
		_4th_player_lv,
		_4th_player_name,
		_4th_unit_icon,
		_4th_gain_pt,
		_4th_pt_contribution,
		_5th_damage,
		_5th_player_lv,
		_5th_player_name,
		_5th_unit_icon,
		_5th_gain_pt,
		_5th_pt_contribution,

		/// <summary>
		/// Rank label objects exist only for rows three to five; rows one and two have none.
		/// </summary>
		_3rd,
		_4th,
		_5th,

		raid_boss_name_text,
		raid_boss_lv_text,
		raid_boss_clear_time_label,
		raid_boss_clear_time_text,
		raid_boss_cooperate_label,
		raid_boss_cooperate_text,
		raid_boss_total_damage_label,
		raid_boss_tortal_damage_text,

		_1st_player_degree_title,
		_1st_player_icon,
		/// <summary>
		/// Names pair with the array by position, not spelling, so this entry maps to
		/// "1st_player_degree".
		/// </summary>
		_1st_player_drgree,

		_2nd_player_degree_title,
		_2nd_player_icon,
		_2nd_player_drgree,

		_3rd_player_degree_title,
		_3rd_player_icon,
		_3rd_player_drgree,

		_4th_player_degree_title,
		_4th_player_icon,
		_4th_player_drgree,

		_5th_player_degree_title,
		_5th_player_icon,
		_5th_player_drgree,

		Max,
	}

	/// <summary>
	/// Compared against InputReceiveParam.iLocalId_ in sendButtonMessage; Rank1..Rank5 (5..9)
	/// select rankPlayerId_ indices 0..4, and Tap is 10.
	/// </summary>
	private enum ButtonId
	{
		Rank1 = 5,
		Rank2,
		Rank3,
		Rank4,
		Rank5,
		Tap
	}

	/// <summary>
	/// Each *Init step does its setup in a single frame and moves on; the step after it waits,
	/// often for animations to stop.
	/// </summary>
	private enum eStep
	{
		BossInInit,
		BossIn,
		WindowInInit,
		WindowIn,
		DialogInit,
		Dialog,
		TotalInInit,
		TotalIn,
		WaitInit,
		Wait,
		OutInit,
		Out,
		NetInit,
		Net,
		PlayerInfoInit,
		PlayerInfo,
		EndInit,
		End,
	}

	/// <summary>
	/// Must list one name per EUiObject value, in the same order, because setupManageObjects binds
	/// objects by index.
	/// </summary>
	private static readonly string[] szUiObjectName =
	{
		"UI_15_raid_result_window",
		"damage_ranking_window",
		"boss_pos",
		"UI_15_raid_result_win",
		"raid_boss_texture",
		"result_clear_Button",
		"defeat_shake",
		"raid_boss",
		"raid_boss_window",
		"raid_result_info",
		"defeat_sign",

		"1st_damage_ani",
		"1st_damage",
		"1st_player_lv",
		"1st_player_name",
		"1st_unit_icon",
		"1st_gain_pt",
		"1st_pt_contribution",
		"2nd_damage",
		"2nd_player_lv",
		"2nd_player_name",
		"2nd_unit_icon",
		"2nd_gain_pt",
		"2nd_pt_contribution",
		"3rd_damage",
		"3rd_player_lv",
		"3rd_player_name",
		"3rd_unit_icon",
		"3rd_gain_pt",
		"3rd_pt_contribution",
		"4th_damage",
		"4th_player_lv",
		"4th_player_name",
		"4th_unit_icon",
		"4th_gain_pt",
		"4th_pt_contribution",
		"5th_damage",
		"5th_player_lv",
		"5th_player_name",
		"5th_unit_icon",
		"5th_gain_pt",
		"5th_pt_contribution",
		"3rd",
		"4th",
		"5th",

		"raid_boss_name_text",
		"raid_boss_lv_text",
		"raid_boss_clear_time_label",
		"raid_boss_clear_time_text",
		"raid_boss_cooperate_label",
		"raid_boss_cooperate_text",
		"raid_boss_total_damage_label",
		"raid_boss_tortal_damage_text",

		"1st_player_degree_title",
		"1st_player_icon",
		"1st_player_degree",

		"2nd_player_degree_title",
		"2nd_player_icon",
		"2nd_player_degree",

		"3rd_player_degree_title",
		"3rd_player_icon",
		"3rd_player_degree",

		"4th_player_degree_title",
		"4th_player_icon",
		"4th_player_degree",

		"5th_player_degree_title",
		"5th_player_icon",
		"5th_player_degree",
	};

	/// <summary>
	/// rewardDialog decides whether the reward dialog steps run after the result windows come in.
	/// </summary>
	public objectRaidResultRank(bool rewardDialog)
	{
		// Row i of this table describes on-screen ranking row i. Rows one and two pass Max as
		// their rank object, so initialize writes no rank text for them. Row one uses the damage
		// animation object as its root.
		RANK_LIST = new RankList[]
		{
			new RankList(
				EUiObject._1st_damage_ani,
				EUiObject._1st_player_lv,
				EUiObject._1st_player_name,
				EUiObject._1st_unit_icon,
				EUiObject._1st_gain_pt,
				EUiObject.Max,
				EUiObject._1st_pt_contribution,
				EUiObject._1st_player_degree_title,
				EUiObject._1st_player_icon,
				EUiObject._1st_player_drgree
			),
			
			new RankList(
				EUiObject._2nd_damage,
				EUiObject._2nd_player_lv,
				EUiObject._2nd_player_name,
				EUiObject._2nd_unit_icon,
				EUiObject._2nd_gain_pt,
				EUiObject.Max,
				EUiObject._2nd_pt_contribution,
				EUiObject._2nd_player_degree_title,
				EUiObject._2nd_player_icon,
				EUiObject._2nd_player_drgree
			),
			
			new RankList(
				EUiObject._3rd_damage,
				EUiObject._3rd_player_lv,
				EUiObject._3rd_player_name,
				EUiObject._3rd_unit_icon,
				EUiObject._3rd_gain_pt,
				EUiObject._3rd,
				EUiObject._3rd_pt_contribution,
				EUiObject._3rd_player_degree_title,
				EUiObject._3rd_player_icon,
				EUiObject._3rd_player_drgree
			),
			
			new RankList(
				EUiObject._4th_damage,
				EUiObject._4th_player_lv,
				EUiObject._4th_player_name,
				EUiObject._4th_unit_icon,
				EUiObject._4th_gain_pt,
				EUiObject._4th,
				EUiObject._4th_pt_contribution,
				EUiObject._4th_player_degree_title,
				EUiObject._4th_player_icon,
				EUiObject._4th_player_drgree
			),
			
			new RankList(
				EUiObject._5th_damage,
				EUiObject._5th_player_lv,
				EUiObject._5th_player_name,
				EUiObject._5th_unit_icon,
				EUiObject._5th_gain_pt,
				EUiObject._5th,
				EUiObject._5th_pt_contribution,
				EUiObject._5th_player_degree_title,
				EUiObject._5th_player_icon,
				EUiObject._5th_player_drgree
			),
		};

		// Maps each animated object to its clip names. raid_boss_window has only an in clip and is
		// only ever passed to PlayInAnim.
		ANIM_TABLE = new Dictionary<EUiObject, Anim>();
		ANIM_TABLE.Add(EUiObject.defeat_shake, new Anim() { inAnim = "UI_15_defeat", outAnim = "UI_15_defeat_out" });
		ANIM_TABLE.Add(EUiObject.raid_boss, new Anim() { inAnim = "UI_15_boss_frame_in", outAnim = "UI_15_boss_frame_out" });
		ANIM_TABLE.Add(EUiObject.raid_boss_window, new Anim() { inAnim = "UI_15_boss_defeat" });
		ANIM_TABLE.Add(EUiObject.raid_result_info, new Anim() { inAnim = "UI_15_raid_boss_info_in", outAnim = "UI_15_raid_boss_info_out" });
		ANIM_TABLE.Add(EUiObject.damage_ranking_window, new Anim() { inAnim = "UI_15_raid_damage_ranking_in", outAnim = "UI_15_raid_damage_ranking_out" });
		
		// Index i matches iconList_ index i; update reads each button's tween colour to tint the
		// icon in the same row.
		BUTTON_TABLE = new EUiObject[]
		{
			EUiObject._1st_damage,
			EUiObject._2nd_damage,
			EUiObject._3rd_damage,
			EUiObject._4th_damage,
			EUiObject._5th_damage,
		};

		rewardDialog_ = rewardDialog;
	}

	/// <summary>
	/// Managed object ids for one ranking row. point is the object that shows damage, and stone is
	/// the contribution object, shown only when the player has stones.
	/// </summary>
	struct RankList
	{
		public EUiObject top;
		public EUiObject lv;
		public EUiObject name;
		public EUiObject icon;
		public EUiObject point;
		public EUiObject rank;
		public EUiObject stone;
		public EUiObject degreeTitleRoot;
		public EUiObject degreeTitleIcon;
		public EUiObject degreeTitleTxt;

		public RankList(EUiObject top, EUiObject lv, EUiObject name, EUiObject icon, EUiObject point, EUiObject rank, EUiObject stone, 
														EUiObject degreeTitleRoot, EUiObject degreeTitleIcon, EUiObject degreeTitleTxt)
		{
			this.top = top;
			this.lv = lv;
			this.name = name;
			this.icon = icon;
			this.point = point;
			this.rank = rank;
			this.stone = stone;
			this.degreeTitleRoot = degreeTitleRoot;
			this.degreeTitleIcon = degreeTitleIcon;
			this.degreeTitleTxt = degreeTitleTxt;
		}
	}

	struct Anim
	{
		public string inAnim;
		public string outAnim;
	}
	
	public override void initialize()
	{
		// Everything below reads netData_ without a null check, so the screen must answer this
		// request with RaidResultRankData.
		netData_ = sendMessageScreen((object)screenRaidResult.eReceiveMessage.GetRaidResultRankData) as RaidResultRankData;

		setupManageObjects(szUiObjectName);
		// The clear button is shown and given depth 1.
		setManageObjectVisible((int)EUiObject.result_clear_Button, true);
		getManageGameObject((int)EUiObject.result_clear_Button).GetComponent<UIWidget>().depth = 1;
		
		// Turning off automatic play means clips start only through PlayInAnim, PlayOutAnim or
		// PlayReverseOutAnim.
		foreach(KeyValuePair<EUiObject, Anim> a in ANIM_TABLE)
		{
			getManageGameObject((int)a.Key).animation.playAutomatically = false;
		}
		
		// Chooses which rank values to show. With five or fewer entries, all are shown. If
		// netData_.rank (the rank later tagged as "myself") is at most five, the first five
		// entries are shown. Otherwise the first four are shown plus netData_.rank. Example: ten
		// entries and rank 12 give the first four entries' ranks followed by 12.
		List<int> rank = new List<int>(5);
		
		if(netData_.rankList.Count <= 5)
		{
			for(int i = 0; i < netData_.rankList.Count; i++)
			{
				rank.Add(netData_.rankList[i].rank);
			}
		}
		else if(netData_.rank <= 5)
		{
			for(int i = 0; i < 5; i++)
			{
				rank.Add(netData_.rankList[i].rank);
			}
		}
		else
		{
			for(int i = 0; i < 4; i++)
			{
				rank.Add(netData_.rankList[i].rank);
			}
			rank.Add(netData_.rank);
		}
		
		resourceIdContainer_ = new ResourceIdContainer();

		// Holds player ids in row order, so ButtonId.Rank1..Rank5 can map to indices 0..4.
		rankPlayerId_ = new List<UInt64>(rank.Count);
		
		iconList_ = new UnitIcon[rank.Count];
		
		for(int i = 0; i < rank.Count; i++)
		{
			iconList_[i] = null;
			
			// Rows are filled by looking up the chosen rank value, not by list position;
			// GetRankData returns the first entry with that rank.
			INetReqRaids_battleResult.SRank rankData = GetRankData(rank[i]);

			rankPlayerId_.Add(rankData.playerId);
			
			setManageObjectVisible((int)RANK_LIST[i].top, true);
			SetText(RANK_LIST[i].lv, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_PLAYER_LV, rankData.lv));
			SetText(RANK_LIST[i].name, rankData.name);
			SetText(RANK_LIST[i].point, rankData.damage.ToString());

			// The contribution object is shown only for a positive stone count.
			if(rankData.stoneNum > 0)
			{
				setManageObjectVisible((int)RANK_LIST[i].stone, true);
			}
			else
			{
				setManageObjectVisible((int)RANK_LIST[i].stone, false);
			}

			// Rows whose rank object is Max (rows one and two) get no rank text.
			if(RANK_LIST[i].rank != EUiObject.Max)
			{
				SetText(RANK_LIST[i].rank, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_PLAYER_RANK, rankData.rank));
			}

			// An icon is built only when the unit master exists. Otherwise iconList_[i] stays
			// null, and update skips that row.
			MessageData.UnitMaster unitMaster = GameManager.getUnitMaster((UInt64)rankData.unitId);
			
			if(unitMaster != null)
			{
				UnitIcon unitIcon = new UnitIcon();
				
				addObject(unitIcon, string.Empty);
				
				GameObject gameObject = getManageGameObject((int)RANK_LIST[i].icon);

				UIWidget uiWidget = gameObject.GetComponent<UIWidget>();
				unitIcon.parentObject = gameObject;
				unitIcon.setScale(new Vector2(uiWidget.width, uiWidget.height));
				
				// An image_no of 0 is replaced by 1 before building the texture name.
				string shortTexturePath = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, unitMaster.image_no == 0 ? 1 : unitMaster.image_no);
				UInt32 uiResourceId = ResourceManager.requestLoadCache(shortTexturePath, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
				
				// Each requested texture id is kept so release can free them all.
				resourceIdContainer_.Add(uiResourceId);
				
				unitIcon.SetTexture(uiResourceId);
				unitIcon.SetUnitData(unitMaster);
				// Only the row whose rank equals netData_.rank gets the self label; the others get
				// an empty upper text.
				unitIcon.SetUpperText(rank[i] == netData_.rank ? GetText(mypageMessage.ELabels.RAID_RESULT_RANK_MYSELF) : string.Empty);
				unitIcon.SetUnderText(GetText(mypageMessage.ELabels.RAID_RESULT_RANK_UNIT_LV, rankData.unitLv));
				unitIcon.setActiveFlag(true);
				// The icon's depth is offset by the placeholder widget's depth, and it sits at the
				// placeholder's origin.
				unitIcon.addDepthVal(uiWidget.depth);
				unitIcon.setPos(Vector3.zero);

				iconList_[i] = unitIcon;
			}

			// A title_id above zero shows the degree title block with its rank icon and name;
			// otherwise the block is hidden.
			if(rankData.title_data.title_id > 0)
			{
				getManageGameObject((int)RANK_LIST[i].degreeTitleRoot).SetActive(true);

				getManageGameObject((int)RANK_LIST[i].degreeTitleIcon).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(Common.GlobalWork.GetDegreeTitleIconResId(rankData.title_data.title_rank));
				SetText(RANK_LIST[i].degreeTitleTxt, rankData.title_data.title_name);
			}
			else
			{
				getManageGameObject((int)RANK_LIST[i].degreeTitleRoot).SetActive(false);
			}
		}
		// Hides rows beyond the shown count; for example, three ranks hide rows at indices 3 and
		// 4.
		for(int i = rank.Count; i < RANK_LIST.Length; i++)
		{
			setManageObjectVisible((int)RANK_LIST[i].top, false);
		}


		SetText(EUiObject.raid_boss_name_text, netData_.boss.name);
		SetText(EUiObject.raid_boss_lv_text, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_ENEMY_LV, netData_.boss.lv));
		SetText(EUiObject.raid_boss_clear_time_label, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_CLEAR_TIME_TITLE));
		if (netData_.isKill)
		{
			// Splits clear_sec into minutes and seconds; 125 gives 2 and 5. A boss that was not
			// killed shows the no-time label instead.
			SetText(EUiObject.raid_boss_clear_time_text, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_CLEAR_TIME, netData_.boss.clear_sec / 60, netData_.boss.clear_sec % 60));
		}
		else
		{
			SetText(EUiObject.raid_boss_clear_time_text, GetText(mypageMessage.ELabels.TIME_NONE));
		}

		SetText(EUiObject.raid_boss_cooperate_label, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_PLAYER_COUNT_TITLE));
		SetText(EUiObject.raid_boss_cooperate_text, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_PLAYER_COUNT, netData_.boss.entry_num));
		SetText(EUiObject.raid_boss_total_damage_label, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_TOTAL_DAMAGE_TITLE));
		SetText(EUiObject.raid_boss_tortal_damage_text, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_TOTAL_DAMAGE, netData_.boss.total_damage));

		// The defeat sign is shown by enabling its widget only when the boss was killed.
		if(netData_.isKill)
		{
			getManageGameObject((int)EUiObject.defeat_sign).GetComponent<UIWidget>().enabled = true;
		}
		else
		{
			getManageGameObject((int)EUiObject.defeat_sign).GetComponent<UIWidget>().enabled = false;
		}

		UILoadTexture loadTexture = Utility.getOrAddComponent<UILoadTexture>(getManageGameObject((int)EUiObject.raid_boss_texture));
		loadTexture.SetTexture(GameManager.eDownLoadResourceType.UI_CharaFullPng, (int)netData_.boss.image_no);

		MessageData.UnitMaster unitData = GameManager.getUnitMaster(netData_.boss.unit_id);

		if (unitData != null)
		{
			Transform bossPos = getManageGameObject((int)EUiObject.boss_pos).transform;
			Vector3 bossPosPos = bossPos.localPosition;

			// Only x comes from the unit master's raid_boss_image_x; y and z keep the prefab
			// values.
			bossPosPos.x = (float)unitData.raid_boss_image_x;

			bossPos.localPosition = bossPosPos;
		}

		// The windows start hidden; the BossIn/WindowIn or TotalIn steps make them visible.
		setManageObjectVisible((int)EUiObject.UI_15_raid_result_win, false);
		setManageObjectVisible((int)EUiObject.damage_ranking_window, false);
		setManageObjectVisible((int)EUiObject.UI_15_raid_result_window, false);
		
		type_ = (screenRaidResult.eType)sendMessageScreen((object)screenRaidResult.eReceiveMessage.GetType);
		
		buttonFlag_ = false;
		
		// Menu_Rank skips the boss intro and reward dialog and starts directly at the combined
		// total-in step.
		if(type_ != screenRaidResult.eType.Menu_Rank)
		{
			step_ = eStep.BossInInit;
		}
		else
		{
			step_ = eStep.TotalInInit;
		}
		
		base.initialize();
	}
	
	/// <summary>
	/// The object must carry a UILabel.
	/// </summary>
	void SetText(EUiObject o, string text)
	{
		getManageGameObject((int)o).GetComponent<UILabel>().text = text;
	}
	
	/// <summary>
	/// Linear scan of netData_.rankList returning the first match by rank, or null when none
	/// matches.
	/// </summary>
	INetReqRaids_battleResult.SRank GetRankData(int rank)
	{
		foreach(INetReqRaids_battleResult.SRank data in netData_.rankList)
		{
			if(data.rank == rank)
			{
				return data;
			}
		}
		return null;
	}
	
	void PlayInAnim(EUiObject obj)
	{
		getManageGameObject((int)obj).animation.Play(ANIM_TABLE[obj].inAnim);
	}
	
	/// <summary>
	/// Resets time and speed because PlayReverseOutAnim leaves the out clip at speed -1; without
	/// the reset, the clip would play backwards.
	/// </summary>
	void PlayOutAnim(EUiObject obj)
	{
		Animation anim = getManageGameObject((int)obj).animation;
		
		anim[ANIM_TABLE[obj].outAnim].time = 0.0f;
		anim[ANIM_TABLE[obj].outAnim].speed = 1.0f;
		anim.Play(ANIM_TABLE[obj].outAnim);
	}
	
	/// <summary>
	/// Starting at the clip's end with speed -1 plays the out clip backwards, bringing an object
	/// back in. TotalInInit uses this for defeat_shake, which has no in clip suitable there.
	/// </summary>
	void PlayReverseOutAnim(EUiObject obj)
	{
		Animation anim = getManageGameObject((int)obj).animation;
		
		anim[ANIM_TABLE[obj].outAnim].time = anim[ANIM_TABLE[obj].outAnim].length;
		anim[ANIM_TABLE[obj].outAnim].speed = -1.0f;
		anim.Play(ANIM_TABLE[obj].outAnim);
	}
	
	/// <summary>
	/// Also true when nothing has been played yet, so callers poll only after starting the clip.
	/// </summary>
	bool IsEndAnim(EUiObject obj)
	{
		return !getManageGameObject((int)obj).animation.isPlaying;
	}
	
	public override void update()
	{
		// Each row's unit icon is toned down by the grayscale of its button's tween target colour,
		// so the icon follows the button's tint.
		for(int i = 0; i < iconList_.Length; i++)
		{
			if(iconList_[i] != null)
			{
				Color color = getManageGameObject((int)BUTTON_TABLE[i]).GetComponent<UIButton>().tweenTarget.GetComponent<UIWidget>().color;
				
				iconList_[i].SetToneDown(color.grayscale);
			}
		}

		switch(step_)
		{
		case eStep.BossInInit:
			sendMessageScreen((object)screenRaidResult.eReceiveMessage.TitleIn, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_TITLE));

			setManageObjectVisible((int)EUiObject.UI_15_raid_result_window, true);
			
			PlayInAnim(EUiObject.defeat_shake);
			PlayInAnim(EUiObject.raid_boss);
			PlayInAnim(EUiObject.raid_boss_window);
			
			step_ = eStep.BossIn;
			
			break;
		// Waits for all three intro clips before greying the boss and playing the cue.
		case eStep.BossIn:
			if(!IsEndAnim(EUiObject.defeat_shake))
			{
				break;
			}
			if(!IsEndAnim(EUiObject.raid_boss))
			{
				break;
			}
			if(!IsEndAnim(EUiObject.raid_boss_window))
			{
				break;
			}
			
			// TotalInInit sets the same grey directly, so both paths leave the boss greyed.
			getManageGameObject((int)EUiObject.raid_boss_texture).GetComponent<UIWidget>().color = Color.gray;

			SystemManager.getSoundManager().PlaySe(SE_CUE_ID);
			
			step_ = eStep.WindowInInit;
			
			break;
		case eStep.WindowInInit:
			setManageObjectVisible((int)EUiObject.damage_ranking_window, true);
			setManageObjectVisible((int)EUiObject.UI_15_raid_result_win, true);
			
			PlayInAnim(EUiObject.raid_result_info);
			PlayInAnim(EUiObject.damage_ranking_window);
			
			step_ = eStep.WindowIn;
			break;
		case eStep.WindowIn:
			if(!IsEndAnim(EUiObject.raid_result_info))
			{
				break;
			}
			if(!IsEndAnim(EUiObject.damage_ranking_window))
			{
				break;
			}
			
			// The reward dialog is shown only when the constructor was given true; either way the
			// flow ends in WaitInit.
			if(rewardDialog_)
			{
				step_ = eStep.DialogInit;
			}
			else
			{
				step_ = eStep.WaitInit;
			}
			break;


		case eStep.DialogInit:
			CommonDialog cd;

			cd = new CommonDialog();
			addObject(cd, string.Empty);
			dialogMediator_ = cd.getMediator();
			
			// A small dialog with one red OK button, which also serves as the back button.
			dialogMediator_.setupDialog(CommonDialog.Small, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_REWARD_DIALOG), false, false, new string[]{ GetText(mypageMessage.ELabels.OK_BUTTON) });
			dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
			dialogMediator_.setToneDown(true);
			dialogMediator_.setBackButton(0);

			step_ = eStep.Dialog;
			break;
		case eStep.Dialog:
			// Stays here until the dialog reports a fixed result.
			if (!dialogMediator_.resultFix)
			{
				break;
			}
			
			step_ = eStep.WaitInit;
			break;


		// Entry point for Menu_Rank and for returning from a profile; it shows all windows at once
		// instead of replaying the boss intro.
		case eStep.TotalInInit:
			sendMessageScreen((object)screenRaidResult.eReceiveMessage.TitleIn, GetText(mypageMessage.ELabels.RAID_RESULT_RANK_TITLE));

			setManageObjectVisible((int)EUiObject.UI_15_raid_result_window, true);
			setManageObjectVisible((int)EUiObject.damage_ranking_window, true);
			setManageObjectVisible((int)EUiObject.UI_15_raid_result_win, true);
			
			getManageGameObject((int)EUiObject.raid_boss_texture).GetComponent<UIWidget>().color = Color.gray;
			
			PlayInAnim(EUiObject.raid_boss);
			PlayInAnim(EUiObject.raid_result_info);
			PlayInAnim(EUiObject.damage_ranking_window);
			
			PlayReverseOutAnim(EUiObject.defeat_shake);
			
			step_ = eStep.TotalIn;
			break;
		case eStep.TotalIn:
			if(!IsEndAnim(EUiObject.raid_boss))
			{
				break;
			}
			if(!IsEndAnim(EUiObject.raid_result_info))
			{
				break;
			}
			if(!IsEndAnim(EUiObject.damage_ranking_window))
			{
				break;
			}
			// defeat_shake is checked too because its reversed out clip runs in this step.
			if(!IsEndAnim(EUiObject.defeat_shake))
			{
				break;
			}
			
			step_ = eStep.WaitInit;
			break;
		// Clears input from earlier passes so a previous tap or selection doesn't immediately skip
		// Wait.
		case eStep.WaitInit:
			buttonFlag_ = false;
			selectPlayerId_ = 0;
			step_ = eStep.Wait;
			break;
		case eStep.Wait:
			// Leaves Wait when either a tap or a player selection has been recorded by
			// sendButtonMessage.
			if(!buttonFlag_ && selectPlayerId_ == 0)
			{
				break;
			}
			step_ = eStep.OutInit;
			break;
		case eStep.OutInit:
			// The screen title is taken out together with the four animated windows.
			sendMessageScreen((object)screenRaidResult.eReceiveMessage.TitleOut);
		
			PlayOutAnim(EUiObject.defeat_shake);
			PlayOutAnim(EUiObject.raid_boss);
			PlayOutAnim(EUiObject.raid_result_info);
			PlayOutAnim(EUiObject.damage_ranking_window);
			
			step_ = eStep.Out;
			break;
		case eStep.Out:
			if(!IsEndAnim(EUiObject.defeat_shake))
			{
				break;
			}
			if(!IsEndAnim(EUiObject.raid_boss))
			{
				break;
			}
			if(!IsEndAnim(EUiObject.raid_result_info))
			{
				break;
			}
			if(!IsEndAnim(EUiObject.damage_ranking_window))
			{
				break;
			}

			// A selection takes priority over a tap: a nonzero selectPlayerId_ opens the profile,
			// and otherwise the object ends.
			if(selectPlayerId_ != 0)
			{
				step_ = eStep.PlayerInfoInit;
			}
			else
			{
				step_ = eStep.EndInit;
			}
			break;
		case eStep.PlayerInfoInit:
			// This object is deactivated while the profile object is alive; profileId_ is kept so
			// PlayerInfo can poll it.
			setActiveFlag(false);
			profileId_ = addObject(new objectProfile(selectPlayerId_, screenMyPage.eCategory.None), string.Empty);
			sendMessageObject(profileId_, (object)objectProfile.eReceiveMessage.OpenProfile);
			
			step_ = eStep.PlayerInfo;
			break;
		case eStep.PlayerInfo:
			// Polls each frame until the profile object is gone, then reactivates this object and
			// replays the total-in sequence.
			if(getScreen().isObjectAlive(profileId_))
			{
				break;
			}
			setActiveFlag(true);
			
			step_ = eStep.TotalInInit;
			break;
		case eStep.EndInit:
			// Tells the screen to move on; End then idles, so Next is sent once.
			sendMessageScreen((object)screenRaidResult.eReceiveMessage.Next);
			step_ = eStep.End;
			break;
		case eStep.End:
			break;
		}
	}
	
	public override void release()
	{
		// Releases every texture requested for unit icons.
		if(resourceIdContainer_ != null)
		{
			resourceIdContainer_.ReleaseResourceAll();
		}

		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Handles only input id 19, and only during Wait; all other input goes to the base class.
		// In Wait, every local id is consumed, and rank buttons beyond the shown row count do
		// nothing.
		if((int)pParam.iId_ == 19 && step_ == eStep.Wait)
		{
			switch((ButtonId)pParam.iLocalId_)
			{
			case ButtonId.Rank1:
				if(rankPlayerId_.Count > 0)
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					selectPlayerId_ = rankPlayerId_[0];
				}
				return true;
			case ButtonId.Rank2:
				if(rankPlayerId_.Count > 1)
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					selectPlayerId_ = rankPlayerId_[1];
				}
				return true;
			case ButtonId.Rank3:
				if(rankPlayerId_.Count > 2)
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					selectPlayerId_ = rankPlayerId_[2];
				}
				return true;
			case ButtonId.Rank4:
				if(rankPlayerId_.Count > 3)
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					selectPlayerId_ = rankPlayerId_[3];
				}
				return true;
			case ButtonId.Rank5:
				if(rankPlayerId_.Count > 4)
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					selectPlayerId_ = rankPlayerId_[4];
				}
				return true;
			case ButtonId.Tap:
				// Repeated taps play the sound effect only once.
				if(!buttonFlag_)
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					buttonFlag_ = true;
				}
				return true;
			default:
				return true;
			}
		}
		
		return base.sendButtonMessage(pParam);
	}
	
	/// <summary>
	/// Uses a plain message with no arguments and a formatted message with arguments.
	/// </summary>
	private static string GetText(mypageMessage.ELabels label, params object[] args)
	{
		if (args.Length == 0)
		{
			return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
		}
		else
		{
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
		}
	}

	/// <summary>
	/// Filled in the constructor, once per instance.
	/// </summary>
	private RankList[] RANK_LIST;
	
	private RaidResultRankData netData_;
	
	private ResourceIdContainer resourceIdContainer_;
	
	/// <summary>
	/// Set by a Tap in Wait and cleared in initialize and WaitInit.
	/// </summary>
	private bool buttonFlag_;
	
	private eStep step_;
	
	private List<UInt64> rankPlayerId_;
	
	/// <summary>
	/// 0 means no player selected; WaitInit resets it, and Wait and Out test it against 0.
	/// </summary>
	private UInt64 selectPlayerId_;
	
	private bool rewardDialog_;
	private CommonDialog.Mediator dialogMediator_;

	/// <summary>
	/// Same length and order as the shown rows; entries stay null where no unit master was found.
	/// </summary>
	private UnitIcon[] iconList_;

	/// <summary>
	/// The screen type read in initialize, which decides the first step.
	/// </summary>
	private screenRaidResult.eType type_;

	private uint profileId_;

	private Dictionary<EUiObject, Anim> ANIM_TABLE;

	private EUiObject[] BUTTON_TABLE;
}
