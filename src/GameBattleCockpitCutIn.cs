/*
 * Shows the battle cockpit cut-in: a portrait cut-in picked by chain count (1–5) plus a ring of
 * five cloned skill-name banners. PlayCutIn and PlayCutInCombi arm the timer, start the banner in
 * the next ring slot and record that slot in m_cutInNowChainCount. Update counts the timer down.
 * Once it has run out and the fifth cut-in's animation is idle, Update moves through OUT (hide
 * portraits, play banner-out) and then OUT_WAIT (wait until no banner animates, then hide them
 * all). Init must run first, because it resolves child objects by path and builds both pools from
 * m_objList.
 */
using UnityEngine;

public class GameBattleCockpitCutIn : GameCockpitCutIn {

	/// <summary>
	/// Values index m_objList and objName in the same order; CUTIN_1 to CUTIN_5 are consecutive, so
	/// CUTIN_1 + index reaches each chain's object.
	/// </summary>
	public enum ObjType {
		NONE		= -1 ,
		CUTIN_ROOT		,	// カットイン全体
		CUTIN_1			,	// カットインオブジェクト(チェイン数1)
		CUTIN_2			,	// カットインオブジェクト(チェイン数2)
		CUTIN_3			,	// カットインオブジェクト(チェイン数3)
		CUTIN_4			,	// カットインオブジェクト(チェイン数4)
		CUTIN_5			,	// カットインオブジェクト(チェイン数5)
		NAME_ROOT		,	// 技名全体
	}

	/// <summary>
	/// Cached references for one chain's cut-in; the texture is filled in lazily on its first play.
	/// </summary>
	protected class CutInObject
	{
		public GameObject	cutInObj;
		public UITexture	cutInTexture;
		public Animation	cutInAnimation;
	}

	/// <summary>
	/// Sizes both the cut-in pool and the banner ring.
	/// </summary>
	private const int CUT_IN_MAX = 5;
	protected CutInObject[] m_cutInObj;

	/// <summary>
	/// Cached parts of one cloned banner, so playing a banner needs no path lookups.
	/// </summary>
	protected class CutInNameObject
	{
		public GameObject	nameObj;
		public Animation	nameObjAnimation;
		public UILabel		skillNameLabel;
		public Transform	skillNameTransform;
		public Transform	skillRubiTransform;
		public Transform	skillNoRubiTransform;
		public UILabel		rubiLabel;
		public UILabel		combiNameLabel;
		public UILabel		combiSpNameLabel;
		public UILabel		combiDescLabel;
		public UISprite		plateSprite;
		public UISprite		combiSpSprite00;
		public UISprite		combiSpSprite01;
	}

	protected CutInNameObject[] m_cutInNameObj;
	/// <summary>
	/// Slot last handed out by GetNextCutInNameObj; from its initial 0 the first call returns slot
	/// 1.
	/// </summary>
	protected int m_cutInNameObjIndex;
	private UIWidget[] m_colorObjList;

	#region cut-in 名前

	/// <summary>
	/// Paths relative to m_object, listed in ObjType order.
	/// </summary>
	static readonly string[] objName =
	{
		"cut-in" ,
		"cut-in/cut-in1" ,
		"cut-in/cut-in2" ,
		"cut-in/cut-in3" ,
		"cut-in/cut-in4" ,
		"cut-in/cut-in5" ,
		"skill-banner" ,
	};

	/// <summary>
	/// Only the effects under cut-in1 to cut-in4 are listed, so chain 5's effects keep their own
	/// colour.
	/// </summary>
	static readonly string[] colorObjName =
	{
		"cut-in/cut-in1/cut-effect1" ,
		"cut-in/cut-in1/cut-effect2" ,
		"cut-in/cut-in1/cut-effect3" ,
		"cut-in/cut-in1/cut-effect4" ,
		"cut-in/cut-in1/cut-effect5" ,

		"cut-in/cut-in2/cut-effect1" ,
		"cut-in/cut-in2/cut-effect2" ,
		"cut-in/cut-in2/cut-effect3" ,
		"cut-in/cut-in2/cut-effect4" ,
		"cut-in/cut-in2/cut-effect5" ,

		"cut-in/cut-in3/cut-effect1" ,
		"cut-in/cut-in3/cut-effect2" ,
		"cut-in/cut-in3/cut-effect3" ,
		"cut-in/cut-in3/cut-effect4" ,
		"cut-in/cut-in3/cut-effect5" ,

		"cut-in/cut-in4/cut-effect1" ,
		"cut-in/cut-in4/cut-effect2" ,
		"cut-in/cut-in4/cut-effect3" ,
		"cut-in/cut-in4/cut-effect4" ,
		"cut-in/cut-in4/cut-effect5" ,
	};

	/// <summary>
	/// Maps a chain count to the effect tint, e.g. 3 gives (255, 250, 0); counts outside 1–5 fall
	/// back to white.
	/// </summary>
	private Color GetCutInEffectColor(int count)
	{
		switch (count)
		{
		case 1:	return new Color32(255, 255, 255, 255);
		case 2:	return new Color32(50, 200, 255, 255);
		case 3:	return new Color32(255, 250, 0, 255);
		case 4:	return new Color32(255, 150, 0, 255);
		case 5:	return new Color32(200, 0, 0, 255);
		default: return Color.white;
		}
	}

	#endregion

	#region 継承実装メソッド

	/// <summary>
	/// Init this instance.
	/// BaseGameObject から自身の UI のパラメータを初期設定
	/// </summary>
	public override void Init()
	{
		// With no root object the pools are never built.
		if (!m_object)
		{
			return;
		}

		m_objList = new GameObject[objName.Length];
		for (int i=0; i<objName.Length; ++i)
		{
			m_objList[i] = Utility.findChildObjectPath(m_object , objName[i]);
		}

		m_colorObjList = new UIWidget[colorObjName.Length];
		for(int i=0 ; i < m_colorObjList.Length ; i++ )
		{
			// GetComponent is called straight on the lookup result, so every listed path must
			// exist.
			m_colorObjList[i] = Utility.findChildObjectPath(m_object , colorObjName[i]).GetComponent<UIWidget>();
		}
		// All five chain cut-ins and the banner template start hidden while the cut-in root stays
		// active.
		for (int i=(int)ObjType.CUTIN_1; i<(int)ObjType.CUTIN_1 + 5; ++i)
		{
			m_objList[i].SetActive(false);
		}
		m_objList[(int)ObjType.NAME_ROOT].SetActive(false);
		m_objList[(int)ObjType.CUTIN_ROOT].SetActive(true);

		m_bCutIn			= false;
		m_cutinTimer		= 0.0f;

		m_bCutInPause		= false;
		m_bFramePhase		= Phase.NONE;
		m_cutInNowChainCount = 0;

		// Built after m_objList is filled, because CreateCutInObject reads from it.
		m_cutInObj = new CutInObject[CUT_IN_MAX];
		for (int i=0; i<CUT_IN_MAX; ++i)
		{
			m_cutInObj[i] = CreateCutInObject(i);
		}
		m_cutInNameObj = new CutInNameObject[CUT_IN_MAX];
		for (int i = 0; i < CUT_IN_MAX; ++i)
		{
			// Each banner is a clone of the template named skill-name1 to skill-name5, kept hidden
			// until it is used.
			m_cutInNameObj[i]			= CreateCutInNameObject(i);
			m_cutInNameObj[i].nameObj.SetActive(false);
		}
	}

	private CutInObject CreateCutInObject(int index)
	{
		CutInObject cutInObj		= new CutInObject();
		// index 0 maps to CUTIN_1, and so on up to CUTIN_5.
		GameObject cutInObjRoot		= m_objList[(int)(ObjType.CUTIN_1 + index)];
		cutInObj.cutInObj			= cutInObjRoot;
		cutInObj.cutInTexture		= null;
		cutInObj.cutInAnimation		= cutInObjRoot.GetComponent<Animation>();
		return cutInObj;
	}

	private CutInNameObject CreateCutInNameObject(int index)
	{
		CutInNameObject cutInNameObj		= new CutInNameObject();
		GameObject nameObj					= Utility.cloneGameObject(m_objList[(int)ObjType.NAME_ROOT], "skill-name" + (index + 1), true);
		cutInNameObj.nameObj				= nameObj;
		cutInNameObj.nameObjAnimation		= nameObj.GetComponent<Animation>();
		GameObject skillNameObj				= Utility.findChildObjectPath(nameObj, "skill-name");
		cutInNameObj.skillNameLabel			= skillNameObj.GetComponent<UILabel>();
		cutInNameObj.skillNameTransform		= skillNameObj.transform;
		// skill-ruby and skill-noruby act as position markers; NameAnimIn copies their local
		// positions onto the name label.
		cutInNameObj.skillRubiTransform		= Utility.findChildObjectPath(nameObj, "skill-ruby").transform;
		cutInNameObj.skillNoRubiTransform	= Utility.findChildObjectPath(nameObj, "skill-noruby").transform;
		cutInNameObj.rubiLabel				= Utility.findChildObjectPath(nameObj, "skill-name/skill-ruby").GetComponent<UILabel>();
		cutInNameObj.combiNameLabel			= Utility.findChildObjectPath(nameObj, "skill-name_unizon").GetComponent<UILabel>();
		cutInNameObj.combiSpNameLabel		=
			Utility.findChildObjectPath(nameObj, "skill-name_unizon_sp").GetComponent<UILabel>();
		cutInNameObj.combiDescLabel			=
			Utility.findChildObjectPath(nameObj, "skill-name_unizon_eff").GetComponent<UILabel>();
		cutInNameObj.plateSprite			= Utility.findChildObjectPath(nameObj, "skill-banner").GetComponent<UISprite>();
		cutInNameObj.combiSpSprite00		=
			Utility.findChildObjectPath(nameObj, "unizon_sp_pict").GetComponent<UISprite>();
		cutInNameObj.combiSpSprite01		=
			Utility.findChildObjectPath(nameObj, "unizon_sp_pict_wt").GetComponent<UISprite>();
		return cutInNameObj;
	}

	#endregion // 継承実装メソッド

	private void CutInAnimIn(int count, Common.GlobalWork.PartySideType partyType, Common.GlobalWork.PartyCharaID charaId)
	{
		// Counts outside 1–5 skip the portrait only; PlayCutIn still shows the banner and sets the
		// colour.
		if (count < 1 || count > 5)
		{
			return;
		}
		GameCharaManager cm			= Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		GameCharaStatus.ParamData status;

		CutInObject cutInObj		= m_cutInObj[count - 1];
		GameObject cutInObjRoot		= cutInObj.cutInObj;
		cutInObjRoot.SetActive(true);
		// Resolved once and cached in the pool entry.
		if (cutInObj.cutInTexture == null)
		{
			cutInObj.cutInTexture		= cutInObjRoot.GetComponentInChildren<UITexture>();
		}
		UITexture cutInTexture			= cutInObj.cutInTexture;
		Animation cutInANimation	= cutInObj.cutInAnimation;

		// １～４チェインの場合
		if (count < 5)
		{
			// Stop first so a repeated chain restarts from the beginning; cut-hd is queued to
			// follow cut-in.
			cutInANimation.Stop();
			cutInANimation.Play("cut-in");
			cutInANimation.PlayQueued("cut-hd");
			cutInTexture.mainTexture = m_cockpitManager.GetCutInTexture(partyType, charaId);
			
			// The horizontal trim comes from the Player-side unit for charaId and becomes a UV x
			// offset by dividing by ORIGINAL_TEXTURE_SIZE; a trim equal to half that size gives
			// 0.5.
			status = cm.GetCharaParam(Common.GlobalWork.PartySideType.Player, charaId);
			INetReqQuests_decideQuest.SPartyUnit	partyUnit;
			partyUnit = status.GetResponcePartyUnit();
			if (partyUnit != null)
			{
				Rect uvRect = cutInTexture.uvRect;
				uvRect.x = partyUnit.special_image_triming_x / ORIGINAL_TEXTURE_SIZE;
				cutInTexture.uvRect = uvRect;
			}
		}
		// ５チェインの場合
		else
		{
			// Chain 5 plays a single clip and applies no trim.
			cutInANimation.Stop();
			cutInANimation.Play("cut-in5");
			cutInTexture.mainTexture = m_cockpitManager.GetCutInTexture(partyType, charaId);
		}
	
		// 1チェイン目の時はキャラボイス再生
		if (count == 1)
		{
			// Runs on the first chain only; each of the first five character IDs plays the prepare
			// voice unless it is disabled or dead.
			int objNum = 5;
			for (int i=0; i<objNum; ++i)
			{
				Common.GlobalWork.PartyCharaID charaID = (Common.GlobalWork.PartyCharaID)i;
				status = cm.GetCharaParam(Common.GlobalWork.PartySideType.Player, charaID);
				if (!status.enable || status.dead)
				{
					continue;
				}
				status.GetCharaBaseObj().PlayCharaVoice(GameCharaBase.VoiceType.Special2dPrepare);
			}
		}
	}

	/// <summary>
	/// Called from Update in the OUT phase; it indexes m_cutInNowChainCount - 1, so a banner must
	/// have been recorded. Resetting the count to 0 keeps the next banner from animating this one
	/// out again.
	/// </summary>
	private void CutInAnimOut()
	{
		for (int i=0; i<CUT_IN_MAX; ++i)
		{
			m_cutInObj[i].cutInObj.SetActive(false);
		}
		// Update overwrites this with OUT_WAIT right after the call.
		m_bFramePhase = Phase.OUT;

		CutInNameObject nameObj		= m_cutInNameObj[m_cutInNowChainCount - 1];
		Animation anim				= nameObj.nameObjAnimation;
		anim.Stop();
		anim.Play("skill-banner-out");
		m_cutInNowChainCount = 0;
	}

	private void NameAnimIn(string text, string rubi)
	{
		// alpha値の都合上、強制的に消している
		if (m_bFramePhase == Phase.OUT_WAIT)
		{
			// A new cut-in during OUT_WAIT hides every banner and combi label at once instead of
			// waiting for their fades.
			for (int i=0; i<CUT_IN_MAX; ++i)
			{
				m_cutInNameObj[i].nameObj.SetActive(false);
				m_cutInNameObj[i].combiNameLabel.gameObject.SetActive(false);
				m_cutInNameObj[i].combiSpNameLabel.gameObject.SetActive(false);
				m_cutInNameObj[i].combiDescLabel.gameObject.SetActive(false);
			}
			m_bFramePhase = Phase.NONE;
		}

		// Advances the ring, so successive chains use different banners.
		CutInNameObject nameObj		= GetNextCutInNameObj();
		GameObject nameObjRoot		= nameObj.nameObj;
		nameObjRoot.SetActive(true);

		nameObj.nameObjAnimation.Stop();
		nameObj.nameObjAnimation.Play("skill-banner-in");
		nameObj.nameObjAnimation.PlayQueued("skill-banner-hd");

		nameObj.skillNameLabel.gameObject.SetActive(true);
		nameObj.combiNameLabel.gameObject.SetActive(false);
		nameObj.combiSpNameLabel.gameObject.SetActive(false);
		nameObj.combiDescLabel.gameObject.SetActive(false);
		nameObj.combiSpSprite00.gameObject.SetActive(false);
		nameObj.combiSpSprite01.gameObject.SetActive(false);

		// Plate for an ordinary skill; CombiAnimIn uses the _02 and _03 plates.
		nameObj.plateSprite.spriteName = "d-sin_plate";

		UILabel skillNameLabel	= nameObj.skillNameLabel;
		if (skillNameLabel)
		{
			skillNameLabel.text	= text;
		}

		// 技名でルビがある場合
		if (rubi != string.Empty)
		{
			// A null rubi is not equal to string.Empty, so it takes the ruby position.
			nameObj.skillNameTransform.localPosition = nameObj.skillRubiTransform.localPosition;
		}
		else
		{
			nameObj.skillNameTransform.localPosition = nameObj.skillNoRubiTransform.localPosition;
		}

		UILabel rubiLabel		= nameObj.rubiLabel;
		if (rubiLabel)
		{
			rubiLabel.text		= rubi;
		}

		// 一つ前の技名オブジェクトが存在する場合はアニメをかける
		if (m_cutInNowChainCount > 0)
		{
			m_cutInNameObj[m_cutInNowChainCount - 1].nameObjAnimation.Play("skill-banner-out");
		}
		m_bFramePhase = Phase.LOOP;
	}

	/// <summary>
	/// Same flow as NameAnimIn, but it hides the skill name and shows combo labels. sp selects the
	/// special label, both pictures and plate _02, otherwise the plain label and plate _03. The
	/// description is always shown, and alphas are reset to 1 in case a fade left them lower.
	/// </summary>
	private void CombiAnimIn(string text, string text2, bool sp)
	{
		// alpha値の都合上、強制的に消している
		if (m_bFramePhase == Phase.OUT_WAIT)
		{
			for (int i=0; i<CUT_IN_MAX; ++i)
			{
				m_cutInNameObj[i].nameObj.SetActive(false);
				m_cutInNameObj[i].combiNameLabel.gameObject.SetActive(false);
				m_cutInNameObj[i].combiSpNameLabel.gameObject.SetActive(false);
				m_cutInNameObj[i].combiDescLabel.gameObject.SetActive(false);
			}
			m_bFramePhase = Phase.NONE;
		}

		CutInNameObject nameObj		= GetNextCutInNameObj();
		GameObject nameObjRoot		= nameObj.nameObj;
		nameObjRoot.SetActive(true);

		nameObj.nameObjAnimation.Stop();
		nameObj.nameObjAnimation.Play("skill-banner-in");
		nameObj.nameObjAnimation.PlayQueued("skill-banner-hd");

		nameObj.skillNameLabel.gameObject.SetActive(false);

		if (!sp)
		{
			nameObj.combiSpNameLabel.gameObject.SetActive(false);
			nameObj.combiNameLabel.alpha = 1.0f;
			nameObj.combiNameLabel.text = text;
			nameObj.combiNameLabel.gameObject.SetActive(true);
			nameObj.combiSpSprite00.gameObject.SetActive(false);
			nameObj.combiSpSprite01.gameObject.SetActive(false);
			nameObj.plateSprite.spriteName = "d-sin_plate_03";
		}
		else
		{
			nameObj.combiNameLabel.gameObject.SetActive(false);
			nameObj.combiSpNameLabel.alpha = 1.0f;
			nameObj.combiSpNameLabel.text = text;
			nameObj.combiSpNameLabel.gameObject.SetActive(true);
			nameObj.combiSpSprite00.gameObject.SetActive(true);
			nameObj.combiSpSprite01.gameObject.SetActive(true);
			nameObj.combiSpSprite00.alpha = 1.0f;
			nameObj.combiSpSprite01.alpha = 1.0f;
			nameObj.plateSprite.spriteName = "d-sin_plate_02";
		}
		nameObj.combiDescLabel.alpha = 1.0f;
		nameObj.combiDescLabel.text = text2;
		nameObj.combiDescLabel.gameObject.SetActive(true);

		//	一つ前の技名オブジェクトが存在する場合はアニメをかける
		if (m_cutInNowChainCount > 0)
		{
			m_cutInNameObj[m_cutInNowChainCount - 1].nameObjAnimation.Play("skill-banner-out");
		}
		m_bFramePhase = Phase.LOOP;
	}

	/// <summary>
	/// Applies one tint to every widget gathered in Init.
	/// </summary>
	private void ChangeEffectColor(Color color)
	{
		for(int i = 0 ; i < m_colorObjList.Length ; i ++ )
		{
			UIWidget sprite = m_colorObjList[i];
			sprite.color = color;
		}
	}
	
	#region Unityフレームワーク

	public override void Update()
	{
		switch (m_bFramePhase)
		{
		// OUT lasts one frame before waiting on the banners.
		case Phase.OUT:
			CutInAnimOut();
			m_bFramePhase = Phase.OUT_WAIT;
			break;
		case Phase.OUT_WAIT:
			bool playing = false;
			// Banners stay visible until none of the five animations is playing, so the out
			// animation can finish.
			foreach (CutInNameObject cutInNameObj in m_cutInNameObj)
			{
				if (cutInNameObj.nameObjAnimation.isPlaying)
				{
					playing = true;
					break;
				}
			}
			if (!playing)
			{
				foreach (CutInNameObject nameObj in m_cutInNameObj)
				{
					nameObj.nameObj.SetActive(false);
				}
				m_bFramePhase = Phase.NONE;
			}
			break;
		}

		if (m_bCutIn && !m_bCutInPause)
		{
			// The countdown stops while paused, so a pause extends the cut-in.
			m_cutinTimer -= Time.deltaTime;

			// カットインアニメーションが終了した場合
			if (!m_objList[(int)ObjType.CUTIN_5].animation.isPlaying && m_cutinTimer <= 0.0f)
			{
				m_bCutIn = false;

				m_bFramePhase = Phase.OUT;
			}
		}
	}
	#endregion

	public override void PlayCutIn(int count, Common.GlobalWork.PartySideType partyType
			, Common.GlobalWork.PartyCharaID charaId , string text , string rubi)
	{
		// Order matters: NameAnimIn reads the old m_cutInNowChainCount before it is overwritten
		// below.
		m_bCutIn = true;
		m_cutinTimer = CUT_IN_TIME;
			
		CutInAnimIn(count, partyType, charaId);

		NameAnimIn(text, rubi);

		ChangeEffectColor(GetCutInEffectColor(count));

		// Records the banner's ring slot + 1, not count; for example slot 2 stores 3, and
		// CutInAnimOut later plays out m_cutInNameObj[2].
		m_cutInNowChainCount = m_cutInNameObjIndex + 1;
	}
	public override void PlayCutInCombi(string text,string text2,bool sp)
	{
		m_bCutIn = true;
		m_cutinTimer = CUT_IN_TIME;
			
		CombiAnimIn(text, text2, sp);
		// The combo path changes neither the portrait nor the effect colour.
		m_cutInNowChainCount = m_cutInNameObjIndex + 1;
	}
	
	private CutInNameObject GetNextCutInNameObj()
	{
		// Wraps 0→1→…→4→0 over the five banners.
		m_cutInNameObjIndex = (m_cutInNameObjIndex + 1) % m_cutInNameObj.Length;
		return m_cutInNameObj[m_cutInNameObjIndex];
	}
}
