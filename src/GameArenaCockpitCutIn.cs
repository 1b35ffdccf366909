/*
 * Shows a skill cut-in and its name banner. PlayCutIn restarts the cut-in animation for the acting
 * side with that character's texture, then brings in the banner with the name and ruby text.
 * Update runs a small phase machine: OUT starts the banner's out animation and moves to OUT_WAIT,
 * and OUT_WAIT hides the banner and name once that animation stops, returning to NONE. When the
 * cut-in animation ends while a cut-in is flagged and not paused, Update queues OUT itself. Init
 * must build the object list before any of this runs.
 */
using UnityEngine;

using static Common.GlobalWork;

public class GameArenaCockpitCutIn : GameCockpitCutIn
{
	public enum ObjType	/// <summary>オブジェクトの種類.</summary>
	{
		/// <summary>
		/// NONE has no entry in objName. The other values index objName and m_objList directly, so
		/// their order must match.
		/// </summary>
		NONE = -1,
		CUTIN_ANCHOR = 0,	///< カットイン大本
		CUTIN,				///< カットイン
		NAME_FRAME,			///< 名前
		NAME,				///< 名前
		RUBI,				///< ルビ
		NAME_POS_RUBI,		///< 名前位置（ルビ有り時）
		NAME_POS_NORUBI,	///< 名前位置（ルビ無し時）
	}

	/// <summary>オブジェクト名.</summary>
	static readonly string[] objName =
	{
		"cut-in_anchor",							///< カットイン大本
		"cut-in_anchor/cut-in",						///< カットイン
		"skill-banner",								///< 名前
		"skill-banner/skill-name",					///< 名前
		"skill-banner/skill-name/skill-ruby",		///< ルビ
		"skill-banner/skill-ruby",					///< 名前位置（ルビ有り時）
		"skill-banner/skill-noruby",				///< 名前位置（ルビ無し時）
	};

	const int CUT_IN_MAX = 4;		/// < カットイン枠数.

	/// <summary>初期化.</summary>
	public override void Init()
	{
		// Without a root object, Init returns before building m_objList, so the other methods have
		// no object list to use.
		if (!m_object)
		{
			return;
		}

		m_objList = new GameObject[objName.Length];
		for (int i = 0; i < objName.Length; ++i)
		{
			m_objList[i] = Utility.findChildObjectPath(m_object, objName[i]);
		}

		m_objList[(int)ObjType.NAME_FRAME].SetActive(false);
		m_objList[(int)ObjType.NAME].SetActive(false);
		m_objList[(int)ObjType.CUTIN].SetActive(true);
		m_objList[(int)ObjType.CUTIN_ANCHOR].SetActive(true);

		m_bCutIn = false;
		m_cutinTimer = 0.0f;
		m_bCutInPause = false;
		m_bFramePhase = Phase.NONE;
		m_cutInNowChainCount = 0;
	}

	/// <summary>カットインアニメーション.</summary>
	/// <param name="count">カットイン数.</param>
	/// <param name="partyType">パーティサイド.</param>
	/// <param name="charaId">キャラID.</param>
	private void CutInAnimIn(int count, PartySideType partyType, PartyCharaID charaId)
	{
		if (count < 1 && count > CUT_IN_MAX) return;

		GameObject gm = m_objList[(int)ObjType.CUTIN];

		// カットインのアニメーションは１箇所しか表示しない
		gm.SetActive(true);

		UITexture texture = gm.GetComponentInChildren<UITexture>();

		// Stopping first makes a repeated cut-in restart from the beginning. NetPlayer plays the
		// player animation, and every other side plays the enemy one.
		gm.animation.Stop();

		if (partyType == PartySideType.NetPlayer)
		{
			gm.animation.Play("ui_27_cut-in_player");
		}
		else
		{
			gm.animation.Play("ui_27_cut-in_enemy");
		}

		texture.mainTexture = m_cockpitManager.GetCutInTexture(partyType, charaId);
	}

	/// <summary>カットアウト.</summary>
	private void CutInAnimOut()
	{
		m_objList[(int)ObjType.CUTIN].SetActive(false);

		m_objList[(int)ObjType.NAME_FRAME].animation.Stop();
		m_objList[(int)ObjType.NAME_FRAME].animation.Play("skill-banner-out");

		m_bFramePhase = Phase.OUT;
		m_cutInNowChainCount = 0;
	}

	/// <summary>名前アニメーション.</summary>
	/// <param name="count">カットイン数.</param>
	/// <param name="text">名前文字列.</param>
	/// <param name="rubi">ルビ文字列.</param>
	private void NameAnimIn(int count, string text, string rubi)
	{
		// カットアウト完了待ち
		if (m_bFramePhase == Phase.OUT_WAIT)
		{
			// A banner that is still leaving is hidden at once and reset to NONE, so the in
			// animation below plays again from the start.
			m_objList[(int)ObjType.NAME_FRAME].SetActive(false);
			m_objList[(int)ObjType.NAME].SetActive(false);
			m_bFramePhase = Phase.NONE;
		}

		// カットイン切り替え
		if (m_bFramePhase == Phase.NONE)
		{
			// The banner replays its in animation, followed by the queued hover loop, only from
			// NONE. In LOOP, as during a chain, only the text changes, and a pending OUT is
			// replaced by LOOP below, so the banner stays.
			m_objList[(int)ObjType.NAME_FRAME].SetActive(true);
			m_objList[(int)ObjType.NAME_FRAME].animation.Stop();

			m_objList[(int)ObjType.NAME_FRAME].animation.Play("skill-banner-in");

			// フレーム枠を上下に揺らすアニメーション
			m_objList[(int)ObjType.NAME_FRAME].animation.PlayQueued("skill-banner-hd");
		}

		m_objList[(int)ObjType.NAME].SetActive(true);

		GameObject gm;
		UILabel label;

		gm = m_objList[(int)ObjType.NAME];
		// Each label is written only when the object and its UILabel exist.
		label = gm ? gm.GetComponent<UILabel>() : null;
		if (label)
		{
			label.text = text;
		}

		gm = m_objList[(int)ObjType.RUBI];
		label = gm ? gm.GetComponent<UILabel>() : null;
		if (label)
		{
			label.text = rubi;
		}

		// The name is moved to one of two marker positions: the ruby marker when ruby text is
		// given, otherwise the no-ruby marker.
		if (rubi != string.Empty)
		{
			// ルビ表示、名前は上に表示
			m_objList[(int)ObjType.NAME].transform.localPosition = m_objList[(int)ObjType.NAME_POS_RUBI].transform.localPosition;
		}
		else
		{
			// ルビ非表示、名前は下に表示
			m_objList[(int)ObjType.NAME].transform.localPosition = m_objList[(int)ObjType.NAME_POS_NORUBI].transform.localPosition;
		}

		m_bFramePhase = Phase.LOOP;
	}

	/// <summary>更新.</summary>
	public override void Update()
	{
		switch (m_bFramePhase)
		{
			case Phase.OUT:
				CutInAnimOut();
				// Replaces the OUT that CutInAnimOut just set, so later frames wait for the out
				// animation instead of starting it again.
				m_bFramePhase = Phase.OUT_WAIT;
				break;
			case Phase.OUT_WAIT:
				if (!m_objList[(int)ObjType.NAME_FRAME].animation.isPlaying)
				{
					m_objList[(int)ObjType.NAME_FRAME].SetActive(false);
					m_objList[(int)ObjType.NAME].SetActive(false);
					m_bFramePhase = Phase.NONE;
				}
				break;
		}

		// カットインをしていて、再生時間が経過していたら強制アウト
		if (m_bCutIn && !m_bCutInPause && !m_objList[(int)ObjType.CUTIN].animation.isPlaying)
		{
			// Clearing the flag makes this trigger only once per cut-in.
			m_bCutIn = false;
			m_bFramePhase = Phase.OUT;
		}
	}

	/// <summary>カットイン再生.</summary>
	/// <param name="count">カットイン数.</param>
	/// <param name="partyType">パーティサイド.</param>
	/// <param name="charaId">キャラID.</param>
	/// <param name="text">名前文字列.</param>
	/// <param name="rubi">ルビ文字列.</param>
	public override void PlayCutIn(int count, Common.GlobalWork.PartySideType partyType, Common.GlobalWork.PartyCharaID charaId, string text, string rubi)
	{
		// The flag is set before the animations start, so Update's end-of-cut-in check applies to
		// this play. The chain count is stored last, and CutInAnimOut resets it to 0.
		m_bCutIn = true;
		CutInAnimIn(count, partyType, charaId);
		NameAnimIn(count, text, rubi);

		m_cutInNowChainCount = count;
	}
}
