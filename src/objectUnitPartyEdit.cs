/*
 * Edits one party deck at a time through a phase machine run in update. InInit shows the plate and
 * plays the in animation. InWait waits for it to finish. RunWait acts on the button recorded by
 * sendButtonMessage, which only stores Decide or Back. Decide sends setPartyForm with the whole
 * deck list and waits in SaveWait. Success hands the list back to screenMyPage; failure returns to
 * RunWait. Back or a Close message leads through the out animation to End. The edits change the
 * SPartyDeck and SParty objects in m_deckList in place.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パーティ編集
/// デッキの立ち位置（0～6）を選んで所持ユニットを入れ替え、リーダーを決めて Units/setPartyForm で保存する。
/// クエスト確認などから呼ばれたとき（isCallPartyEdit）は、戻ると画面ごと閉じる。
/// </summary>
public class objectUnitPartyEdit : Base2DObject
{
	/// <summary>
	/// The order must match szUiObjectName, because a value cast to int is used as the managed
	/// object index.
	/// </summary>
	enum eUiObject
	{
		Plate = 0,
		DeckNo,
		Member0,
		Member1,
		Member2,
		Member3,
		Member4,
		Member5,
		Member6,
		Max,
	}

	/// <summary>
	/// eUiObject の並び
	/// </summary>
	static readonly string[] szUiObjectName = {
		"party_edit_plate",
		"party_edit_deck_no",
		"party_edit_member_0",
		"party_edit_member_1",
		"party_edit_member_2",
		"party_edit_member_3",
		"party_edit_member_4",
		"party_edit_member_5",
		"party_edit_member_6",
	};

	/// <summary>
	/// Index 0 is the in animation and 1 the out animation, as passed to PlayAnim.
	/// </summary>
	static readonly string[] szUiAnimName = {
		"ui_09_party_edit_in",
		"ui_09_party_edit_out",
	};

	/// <summary>
	/// ボタンのローカルID（1～6は立ち位置0～5）
	/// </summary>
	enum eButtonLocalId
	{
		None = 0,
		/// <summary>
		/// Member0 through Member5 are 1 through 6; the range check in sendButtonMessage maps any
		/// id between them to a location.
		/// </summary>
		Member0 = 1,
		Member5 = 6,
		DeckPrev = 10,									// 前のデッキ.
		DeckNext,										// 次のデッキ.
		UnitPrev,										// 前のユニットと入れ替え.
		UnitNext,										// 次のユニットと入れ替え.
		Remove,											// 外す.
		Leader,											// リーダーにする.
		Decide,											// 決定.
		Back,											// 戻る.
	}

	enum ePhase
	{
		InInit = 0,
		InWait,
		RunWait,
		SaveWait,
		OutInit,
		OutWait,
		End,
	}

	const int	LOCATION_MAX	= 6;					// 立ち位置の数（メンバー4＋サブ2）.
	const int	SUB_LOCATION	= 4;					// サブの最初の立ち位置.

	bool							m_isCallPartyEdit;	// パーティ編集から呼ばれたか.
	ePhase							m_Phase;
	/// <summary>
	/// Set only by the click handler or the tutorial check and consumed in RunWait; reset to None
	/// after a failed save.
	/// </summary>
	eButtonLocalId					m_SelectButton;		// 終了に使うボタン.
	/// <summary>
	/// Set by the Close message. It skips the category change at OutWait.
	/// </summary>
	bool							m_bForceClose = false;
	List<INetReqMypages_getSyncMypageData.SPartyDeck>	m_deckList;
	List<INetReqMypages_getAsyncMypageData.SUnit>		m_unitList;
	int								m_deckIndex;		// 編集中のデッキ.
	int								m_location;			// 選んでいる立ち位置.
	INetReqUnits_setPartyForm		m_netSave;

	public objectUnitPartyEdit(bool isCallPartyEdit, screenMyPage.eCategory srcCategory)
	{
		// 呼び出し元（srcCategory）へは画面ごと閉じて戻る
		m_isCallPartyEdit	= isCallPartyEdit;
	}

	public override void initialize()
	{
		base.initialize();
		setupManageObjects(szUiObjectName);
		// The as cast gives null for a missing or mistyped reply; empty lists replace nulls so
		// later code can use Count freely.
		m_deckList		= sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList) as List<INetReqMypages_getSyncMypageData.SPartyDeck>;
		m_unitList		= sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList) as List<INetReqMypages_getAsyncMypageData.SUnit>;
		if (m_deckList == null)
		{
			m_deckList = new List<INetReqMypages_getSyncMypageData.SPartyDeck>();
		}
		if (m_unitList == null)
		{
			m_unitList = new List<INetReqMypages_getAsyncMypageData.SUnit>();
		}
		m_deckIndex		= 0;
		m_location		= 0;
		m_Phase			= ePhase.InInit;
		m_SelectButton	= eButtonLocalId.None;
		sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutDisable, screenMyPage.eShortcut.Unit);
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only clicks in RunWait are handled here; while animating or saving, everything goes to
		// the base class.
		if (pParam.iInputType_ != eInputType.Click || m_Phase != ePhase.RunWait)
		{
			return base.sendButtonMessage(pParam);
		}
		eButtonLocalId id = (eButtonLocalId)pParam.iLocalId_;
		if (eButtonLocalId.Member0 <= id && id <= eButtonLocalId.Member5)
		{
			GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
			// Enum subtraction gives the location: id 3 becomes location 2.
			m_location = id - eButtonLocalId.Member0;
			UpdateView();
			return true;
		}
		switch (id)
		{
		case eButtonLocalId.DeckPrev:
		case eButtonLocalId.DeckNext:
			// With no decks, the click is still consumed but nothing changes.
			if (m_deckList.Count > 0)
			{
				GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				// Adding Count - 1 instead of subtracting 1 keeps the index non-negative: with 3
				// decks, Prev from 0 gives (0 + 2) % 3 = 2.
				m_deckIndex = (m_deckIndex + ((id == eButtonLocalId.DeckNext) ? 1 : m_deckList.Count - 1)) % m_deckList.Count;
				UpdateView();
			}
			return true;
		case eButtonLocalId.UnitPrev:
		case eButtonLocalId.UnitNext:
			GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
			ChangeUnit((id == eButtonLocalId.UnitNext) ? 1 : -1);
			UpdateView();
			return true;
		case eButtonLocalId.Remove:
			GameManager.playSe(GameManager.eSeType.SeType_Cancel);
			RemoveUnit();
			UpdateView();
			return true;
		case eButtonLocalId.Leader:
			// 空いている立ち位置とサブ（4、5）はリーダーにできない
			if (m_location < SUB_LOCATION && GetMember(m_location) != null)
			{
				GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				// GetDeck is non-null here, since GetMember returned a member.
				GetDeck().leader_location = m_location;
				UpdateView();
			}
			return true;
		case eButtonLocalId.Decide:
			GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
			// Only recorded here; update starts the save on its next RunWait frame.
			m_SelectButton = eButtonLocalId.Decide;
			return true;
		case eButtonLocalId.Back:
			GameManager.playSe(GameManager.eSeType.SeType_Cancel);
			m_SelectButton = eButtonLocalId.Back;
			return true;
		}
		return base.sendButtonMessage(pParam);
	}

	public override object messageCallback(object message, object[] args)
	{
		if (message is screenUnit.eSendMessage)
		{
			switch ((screenUnit.eSendMessage)message)
			{
			case screenUnit.eSendMessage.Close:
				// Checked only in RunWait, so a close arriving during a save takes effect once the
				// save ends, through OutInit either way.
				m_bForceClose = true;
				return null;
			case screenUnit.eSendMessage.IsClose:
				return m_Phase == ePhase.End;
			}
		}
		return base.messageCallback(message, args);
	}

	public override void update()
	{
		switch (m_Phase)
		{
		case ePhase.InInit:
			setActiveFlag(true);
			PlayAnim(0);
			UpdateView();
			// The labels are filled on the first frame, before the plate animates in.
			m_Phase = ePhase.InWait;
			break;
		case ePhase.InWait:
			if (!IsPlayAnim())
			{
				m_Phase = ePhase.RunWait;
				// 初回プレイではパーティ編成のチュートリアルを始める
				if (GameManager.getScreenTutorial() != null && !GameManager.isFirstPlayClear())
				{
					GameManager.getScreenTutorial().SetCategory(screenTutorial.eCategory.UnitFormation);
					GameManager.getScreenTutorial().AddStep();
				}
			}
			break;
		case ePhase.RunWait:
			// チュートリアルの編成終了タッチは決定と同じ
			if (GameManager.getScreenTutorial() != null && !GameManager.isFirstPlayClear() && GameManager.getScreenTutorial().IsTouchPartyEditEnd())
			{
				// The tutorial's finish touch acts as a Decide press, so the save runs without the
				// button.
				m_SelectButton = eButtonLocalId.Decide;
			}
			// Back and a forced close win over Decide in the same frame, so nothing is saved.
			if (m_bForceClose || m_SelectButton == eButtonLocalId.Back)
			{
				m_Phase = ePhase.OutInit;
			}
			else if (m_SelectButton == eButtonLocalId.Decide)
			{
				// 編集したデッキを保存する
				GameManager.getScreenResident().getIndicator().setDisp(true);
				// The deck list is sent whole, with the current deck's number; with no decks, 0 is
				// sent.
				m_netSave = new INetReqUnits_setPartyForm(GetDeck() != null ? GetDeck().deck_no : 0, m_deckList);
				m_Phase = ePhase.SaveWait;
			}
			break;
		case ePhase.SaveWait:
			if (!m_netSave.isEnd())
			{
				break;
			}
			GameManager.getScreenResident().getIndicator().setDisp(false);
			// 失敗したら編集に戻る
			if (m_netSave.isError() || m_netSave.isCanceled() || m_netSave._data == null || !m_netSave._data.result)
			{
				// Without this reset, the still-recorded Decide would resend the request on the
				// next frame.
				m_SelectButton = eButtonLocalId.None;
				m_Phase = ePhase.RunWait;
				break;
			}
			// Only a successful save hands the edited list back to screenMyPage.
			sendMessageScreen(screenMyPage.eReceiveMessage.SetPartyDeckList, m_deckList);
			m_Phase = ePhase.OutInit;
			break;
		case ePhase.OutInit:
			PlayAnim(1);
			m_Phase = ePhase.OutWait;
			break;
		case ePhase.OutWait:
			if (IsPlayAnim())
			{
				break;
			}
			// A forced close skips both category messages and only reaches End.
			if (!m_bForceClose)
			{
				// パーティ編集から呼ばれたときは画面ごと閉じる、それ以外はトップへ
				sendMessageScreen(screenUnit.eReceiveMessage.BackCategory, screenUnit.eCategory.PartyEdit);
				if (!m_isCallPartyEdit)
				{
					sendMessageScreen(screenUnit.eReceiveMessage.ChangeCategory, screenUnit.eCategory.Top);
				}
			}
			m_Phase = ePhase.End;
			break;
		}
		// The base update runs every frame, in every phase.
		base.update();
	}

	public override void release()
	{
		setActiveFlag(false);
		base.release();
	}

	INetReqMypages_getSyncMypageData.SPartyDeck GetDeck()
	{
		// Deck changes wrap with a modulo, so this is null only when the list is empty.
		return (m_deckIndex < m_deckList.Count) ? m_deckList[m_deckIndex] : null;
	}

	/// <summary>
	/// 立ち位置のメンバー（空きは null）
	/// </summary>
	INetReqMypages_getSyncMypageData.SParty GetMember(int location)
	{
		INetReqMypages_getSyncMypageData.SPartyDeck deck = GetDeck();
		if (deck == null || deck.partyList == null)
		{
			return null;
		}
		foreach (INetReqMypages_getSyncMypageData.SParty party in deck.partyList)
		{
			// Entries with unit_seq_id 0 or less count as empty; the first matching entry wins.
			if (party.location == location && party.unit_seq_id > 0)
			{
				return party;
			}
		}
		return null;
	}

	INetReqMypages_getAsyncMypageData.SUnit FindUnit(long unitSeqId)
	{
		foreach (INetReqMypages_getAsyncMypageData.SUnit unit in m_unitList)
		{
			if (unit.unit_seq_id == unitSeqId)
			{
				return unit;
			}
		}
		return null;
	}

	bool IsInDeck(long unitSeqId)
	{
		// Only locations 0 to 5 are checked.
		for (int i = 0; i < LOCATION_MAX; i++)
		{
			INetReqMypages_getSyncMypageData.SParty party = GetMember(i);
			if (party != null && party.unit_seq_id == unitSeqId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 選んだ立ち位置のユニットを、デッキに入っていない次（前）の所持ユニットと入れ替える
	/// </summary>
	void ChangeUnit(int dir)
	{
		INetReqMypages_getSyncMypageData.SPartyDeck deck = GetDeck();
		if (deck == null || m_unitList.Count == 0)
		{
			return;
		}
		INetReqMypages_getSyncMypageData.SParty member = GetMember(m_location);
		int start = 0;
		if (member != null)
		{
			// If the member's unit is not in m_unitList, FindUnit gives null, IndexOf gives -1,
			// and the search starts just before index 0.
			start = m_unitList.IndexOf(FindUnit(member.unit_seq_id));
		}
		// Each owned unit is tried at most once. The current slot's own unit is in the deck and is
		// skipped. If every unit is already placed, nothing changes.
		for (int n = 1; n <= m_unitList.Count; n++)
		{
			// The double modulo wraps negatives: with start 0, dir -1 and 5 units, (-1 % 5 + 5) %
			// 5 = 4.
			int index = ((start + dir * n) % m_unitList.Count + m_unitList.Count) % m_unitList.Count;
			INetReqMypages_getAsyncMypageData.SUnit unit = m_unitList[index];
			if (IsInDeck(unit.unit_seq_id))
			{
				continue;
			}
			if (member == null)
			{
				if (deck.partyList == null)
				{
					deck.partyList = new List<INetReqMypages_getSyncMypageData.SParty>();
				}
				// This drops any empty entries that GetMember ignored at this location, so the
				// slot ends with exactly one entry.
				deck.partyList.RemoveAll(p => p.location == m_location);
				member = new INetReqMypages_getSyncMypageData.SParty();
				member.location = m_location;
				deck.partyList.Add(member);
			}
			// 装備はユニットが付けているもの（無しは-1）
			member.unit_seq_id = unit.unit_seq_id;
			// Equipment ids of 0 are stored as -1 in both slots.
			member.equip_seq_id = new long[]{ (unit.equip_seq_id != 0) ? unit.equip_seq_id : -1, (unit.equip_2_seq_id != 0) ? unit.equip_2_seq_id : -1 };
			return;
		}
	}

	/// <summary>
	/// 選んだ立ち位置を空ける（リーダーは外せない）
	/// </summary>
	void RemoveUnit()
	{
		INetReqMypages_getSyncMypageData.SPartyDeck deck = GetDeck();
		// The leader's location, a missing deck or a missing party list leaves everything
		// unchanged.
		if (deck == null || deck.partyList == null || deck.leader_location == m_location)
		{
			return;
		}
		deck.partyList.RemoveAll(p => p.location == m_location);
	}

	/// <summary>
	/// デッキ番号とメンバー名の表示
	/// </summary>
	void UpdateView()
	{
		INetReqMypages_getSyncMypageData.SPartyDeck deck = GetDeck();
		// deck_no is shown one-based.
		SetLabel(eUiObject.DeckNo, (deck != null) ? (deck.deck_no + 1).ToString() : string.Empty);
		for (int i = 0; i < LOCATION_MAX; i++)
		{
			INetReqMypages_getSyncMypageData.SParty member = GetMember(i);
			INetReqMypages_getAsyncMypageData.SUnit unit = (member != null) ? FindUnit(member.unit_seq_id) : null;
			string text = (unit != null) ? GameManager.getUnitMasterName(unit.unit_id) : "-";
			if (deck != null && deck.leader_location == i)
			{
				text = "★" + text;
			}
			if (i == m_location)
			{
				// The selection marker goes outside the leader star, as in "> ★Name".
				text = "> " + text;
			}
			SetLabel(eUiObject.Member0 + i, text);
		}
	}

	void SetLabel(eUiObject obj, string text)
	{
		GameObject labelObject = getManageGameObject((int)obj);
		UILabel label = (labelObject != null) ? labelObject.GetComponent<UILabel>() : null;
		if (label != null)
		{
			label.text = text;
		}
	}

	void PlayAnim(int index)
	{
		Animation anim = getManageGameObject((int)eUiObject.Plate).GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play(szUiAnimName[index]);
		}
	}

	bool IsPlayAnim()
	{
		Animation anim = getManageGameObject((int)eUiObject.Plate).GetComponent<Animation>();
		// With no Animation component, this is false, so the phases waiting on animations move on
		// at once.
		return (anim != null && anim.isPlaying);
	}
}
