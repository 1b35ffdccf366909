/// <summary>
/// Plays the arena battle result screen as a step machine advanced from update once per frame. It
/// loads each unit's bust-up texture, plays the in animations, shows down effects for dead units,
/// then reveals surviving count, HP and damage for both sides, placing a trophy on the strictly
/// higher side of each. After that it plays the win or lose animation with a jingle. Result data is
/// fetched from the owning screen in initialize, and each Begin method creates the state its
/// following polling step checks. A Next press after the In step sets m_bSkip, which runs the
/// remaining steps through WaitInit in one frame. A later press plays the out animations and hands
/// control back to the screen.
/// </summary>
public class objectArenaResultBattle : Base2DObject {
    /// <summary>
    /// Indexes into the managed object list. setupManageObjects receives szUiObjectName, so each
    /// member's position must match the name at the same position in that array.
    /// </summary>
    private enum EUiObject {
        PlayerName,
        PlayerDegreeTitleRoot,
        PlayerDegreeTitleTxt,
        EnemyName,
        EnemyDegreeTitleRoot,
        EnemyDegreeTitleTxt,
        PlayerNumExist,
        PlayerNumHp,
        PlayerNumDamage,
        PlayerExistPos,
        PlayerHpPos,
        PlayerDamagePos,
        EnemyNumExist,
        EnemyNumHp,
        EnemyNumDamage,
        EnemyExistPos,
        EnemyHpPos,
        EnemyDamagePos,
        PlayerUnitTexture_00,
        PlayerUnitTexture_01,
        PlayerUnitTexture_02,
        PlayerUnitTexture_03,
        PlayerUnitDown_00,
        PlayerUnitDown_01,
        PlayerUnitDown_02,
        PlayerUnitDown_03,
        PlayerUnitEmpty_00,
        PlayerUnitEmpty_01,
        PlayerUnitEmpty_02,
        PlayerUnitEmpty_03,
        PlayerUnitAttribute_00,
        PlayerUnitAttribute_01,
        PlayerUnitAttribute_02,
        PlayerUnitAttribute_03,
        EnemyUnitTexture_00,
        EnemyUnitTexture_01,
        EnemyUnitTexture_02,
        EnemyUnitTexture_03,
        EnemyUnitDown_00,
        EnemyUnitDown_01,
        EnemyUnitDown_02,
        EnemyUnitDown_03,
        EnemyUnitEmpty_00,
        EnemyUnitEmpty_01,
        EnemyUnitEmpty_02,
        EnemyUnitEmpty_03,
        EnemyUnitAttribute_00,
        EnemyUnitAttribute_01,
        EnemyUnitAttribute_02,
        EnemyUnitAttribute_03,
        NamePlateAnim,
        CountAnim,
        PlayerAnim,
        EnemyAnim,
        TrophyAnim,
        Max
    }
    /// <summary>
    /// Object names handed to setupManageObjects in EUiObject order.
    /// getManageGameObject((int)EUiObject.X) resolves through this order, so adding a name without
    /// the matching enum member shifts every later lookup.
    /// </summary>
    private static readonly string[] szUiObjectName = new string[] {
        "player_name_text",
        "degree_player",
        "degree_player_name_text",
        "enemy_name_text",
        "degree_enemy",
        "degree_enemy_name_text",
        "player_exist_text",
        "player_hp_text",
        "player_damage_text",
        "player_exist_trophy",
        "player_hp_trophy",
        "player_damage_trophy",
        "enemy_exist_text",
        "enemy_hp_text",
        "enemy_damage_text",
        "enemy_exist_trophy",
        "enemy_hp_trophy",
        "enemy_damage_trophy",
        "player_leader_chara",
        "player_knight_01_chara",
        "player_knight_02_chara",
        "player_knight_03_chara",
        "player_down_00",
        "player_down_01",
        "player_down_02",
        "player_down_03",
        "player_empty_00",
        "player_empty_01",
        "player_empty_02",
        "player_empty_03",
        "player_leader_attribute",
        "player_knight_01_attribute",
        "player_knight_02_attribute",
        "player_knight_03_attribute",
        "enemy_leader_chara",
        "enemy_knight_01_chara",
        "enemy_knight_02_chara",
        "enemy_knight_03_chara",
        "enemy_down_00",
        "enemy_down_01",
        "enemy_down_02",
        "enemy_down_03",
        "enemy_empty_00",
        "enemy_empty_01",
        "enemy_empty_02",
        "enemy_empty_03",
        "enemy_leader_attribute",
        "enemy_knight_01_attribute",
        "enemy_knight_02_attribute",
        "enemy_knight_03_attribute",
        "name_plate",
        "survival_count",
        "survival_player",
        "survival_enemy",
        "result_trophy"
    };
    /// <summary>
    /// Rows of ITEM_TEXT: four player slots, then four enemy slots, in the same order as eUnit and
    /// m_UseUi.UnitInfos, so one index serves all of them.
    /// </summary>
    private enum eItemList {
        Player_00,
        Player_01,
        Player_02,
        Player_03,
        Enemy_00,
        Enemy_01,
        Enemy_02,
        Enemy_03,
        Max
    }

    /// <summary>
    /// Columns of each ITEM_TEXT row; this order must match the order of the objects inside every
    /// row.
    /// </summary>
    private enum ItemText {
        UnitTexture,
        Down,
        Empty,
        Attribute,
        Max
    }

    /// <summary>
    /// Maps an item slot and a column to its managed object. For example,
    /// ITEM_TEXT[(int)eItemList.Enemy_01][(int)ItemText.Down] is EUiObject.EnemyUnitDown_01.
    /// GetItemObject and the InInit loop read it this way.
    /// </summary>
    private static readonly EUiObject[][] ITEM_TEXT = new EUiObject[][]{
        new EUiObject[] {
         EUiObject.PlayerUnitTexture_00,
         EUiObject.PlayerUnitDown_00,
         EUiObject.PlayerUnitEmpty_00,
         EUiObject.PlayerUnitAttribute_00
        },
        new EUiObject[]{
         EUiObject.PlayerUnitTexture_01,
         EUiObject.PlayerUnitDown_01,
         EUiObject.PlayerUnitEmpty_01,
         EUiObject.PlayerUnitAttribute_01
        },
        new EUiObject[]{
         EUiObject.PlayerUnitTexture_02,
         EUiObject.PlayerUnitDown_02,
         EUiObject.PlayerUnitEmpty_02,
         EUiObject.PlayerUnitAttribute_02
        },
        new EUiObject[]{
         EUiObject.PlayerUnitTexture_03,
         EUiObject.PlayerUnitDown_03,
         EUiObject.PlayerUnitEmpty_03,
         EUiObject.PlayerUnitAttribute_03
        },
        new EUiObject[]{
         EUiObject.EnemyUnitTexture_00,
         EUiObject.EnemyUnitDown_00,
         EUiObject.EnemyUnitEmpty_00,
         EUiObject.EnemyUnitAttribute_00
        },
        new EUiObject[]{
         EUiObject.EnemyUnitTexture_01,
         EUiObject.EnemyUnitDown_01,
         EUiObject.EnemyUnitEmpty_01,
         EUiObject.EnemyUnitAttribute_01
        },
        new EUiObject[]{
         EUiObject.EnemyUnitTexture_02,
         EUiObject.EnemyUnitDown_02,
         EUiObject.EnemyUnitEmpty_02,
         EUiObject.EnemyUnitAttribute_02
        },
        new EUiObject[]{
         EUiObject.EnemyUnitTexture_03,
         EUiObject.EnemyUnitDown_03,
         EUiObject.EnemyUnitEmpty_03,
         EUiObject.EnemyUnitAttribute_03
        }
    };

    /// <summary>
    /// Local ids carried by ArenaResult button messages; only Next is acted on in
    /// sendButtonMessage.
    /// </summary>
    private enum eButtonLocalId {
        None = 0,
        Next = 1
    }

    /// <summary>
    /// Button latched by sendButtonMessage, then consumed by CommonUpdate or cleared at WaitInit.
    /// </summary>
    private enum eSelectButton {
        None = 0,
        Next
    }

    /// <summary>
    /// Clip keys looked up in szUiAnimName by position. The enemy Down entries follow the player
    /// ones directly, so BeginEffectDown reaches DownEnemy_01 as DownPlayer_00 + 5.
    /// </summary>
    private enum eUiAnim {
        NameIn,
        NameOut,
        CountIn,
        CountOut,
        PlayerIn,
        PlayerOut,
        EnemyIn,
        EnemyOut,
        WinIn,
        WinOut,
        LoseIn,
        TrophyIn,
        DownPlayer_00,
        DownPlayer_01,
        DownPlayer_02,
        DownPlayer_03,
        DownEnemy_00,
        DownEnemy_01,
        DownEnemy_02,
        DownEnemy_03,
        PlayerWin,
        PlayerLose,
        EnemyWin,
        EnemyLose
    }

    /// <summary>
    /// Clip names in eUiAnim order, passed to Animation.Play through GetAnimName.
    /// </summary>
    private static readonly string[] szUiAnimName = new string[] {
        "UI_15_name_in",
        "UI_15_name_out",
        "UI_15_count_in",
        "UI_15_count_out",
        "UI_15_player_in",
        "UI_15_player_out",
        "UI_15_enemy_in",
        "UI_15_enemy_out",
        "UI_15_winner_in",
        "UI_15_winner_out",
        "UI_15_lose_in",
        "UI_15_trophy",
        "UI_15_player_down00",
        "UI_15_player_down01",
        "UI_15_player_down02",
        "UI_15_player_down03",
        "UI_15_enemy_down00",
        "UI_15_enemy_down01",
        "UI_15_enemy_down02",
        "UI_15_enemy_down03",
        "UI_15_player_win",
        "UI_15_player_lose",
        "UI_15_enemy_win",
        "UI_15_enemy_lose"
    };
    private enum eUiSprite {
        Red,
        Blue,
        Green,
        Yellow,
        Purple
    }

    /// <summary>
    /// Sprite names picked by SettingAttribute using a unit's Attribute value as the index, so that
    /// value must lie in 0..4.
    /// </summary>
    private static readonly string[] szUiSpriteName = new string[]
    {
        "element-red",
        "element-blue",
        "element-green",
        "element-yellow",
        "element-purple"
    };
    /// <summary>
    /// Unit slots iterated by BeginEffectDown, isEndEffectDown and the InInit loop; the eight
    /// values index both the result unit list and m_UseUi.UnitInfos.
    /// </summary>
    private enum eUnit {
        Player_00,
        Player_01,
        Player_02,
        Player_03,
        Enemy_00,
        Enemy_01,
        Enemy_02,
        Enemy_03,
        Max
    }

    /// <summary>
    /// Slots of m_Trophys, one per compared score and side; a slot stays null when that side gets
    /// no trophy.
    /// </summary>
    private enum eScoreType {
        PlayerExist,
        PlayerHp,
        PlayerDamage,
        EnemyExist,
        EnemyHp,
        EnemyDamage,
        Max
    }

    /// <summary>
    /// Steps run by update in this order. Each Init step does its setup once and moves on within
    /// the same frame. The step after it is polled every frame until its effect ends, and then
    /// usually sets a 0.5 s wait before the next Init.
    /// </summary>
    private enum eStep {
        LoadInit,
        Load,
        InInit,
        In,
        UnitInit,
        Unit,
        ExistInit,
        Exist,
        ExistTrophyInit,
        ExistTrophy,
        HPInit,
        HP,
        HpTrophyInit,
        HpTrophy,
        DamageInit,
        Damage,
        DamageTrophyInit,
        DamageTrophy,
        WinLoseInit,
        WinLose,
        WaitInit,
        Wait,
        OutInit,
        Out,
        End
    }
    private const float WIN_ANIM_LOOP_START = 0.3f;
    /// <summary>
    /// References to the managed objects, filled once in initialize so the steps use the components
    /// directly.
    /// </summary>
    private struct UseUi {
        public UILabel PlayerName;
        /// <summary>
        /// Objects for one unit slot; UnitInfos holds eight of these in eItemList order.
        /// </summary>
        public struct UnitInfo {
            public UITexture UnitTexture;
            public UnityEngine.GameObject Down;
            public UnityEngine.GameObject Empty;
            public UnityEngine.GameObject Attribute;
        }
        public UnitInfo[] UnitInfos;
        public UILabel EnemyName;
        public UILabel PlayerNumExist;
        public UILabel PlayerNumHp;
        public UILabel PlayerNumDamage;
        /// <summary>
        /// Local positions of the trophy anchor objects, read once in initialize.
        /// </summary>
        public UnityEngine.Vector3 PlayerNumExistPos;
        public UnityEngine.Vector3 PlayerHpPos;
        public UnityEngine.Vector3 PlayerDamagePos;
        public UILabel EnemyNumExist;
        public UILabel EnemyNumHp;
        public UILabel EnemyNumDamage;
        public UnityEngine.Vector3 EnemyNumExistPos;
        public UnityEngine.Vector3 EnemyHpPos;
        public UnityEngine.Vector3 EnemyDamagePos;
        public UnityEngine.Animation NamePlateAnim;
        public UnityEngine.Animation CountAnim;
        public UnityEngine.Animation PlayerAnim;
        public UnityEngine.Animation EnemyAnim;
        public UnityEngine.Animation TrophyAnim;
        public UnityEngine.GameObject playerDegreeTitleRoot;
        public UILabel playerDegreeTitleTxt;
        public UnityEngine.GameObject enemyDegreeTitleRoot;
        public UILabel enemyDegreeTitleTxt;
    }
    private const int NUM_UNIT = 4;
    private UseUi m_UseUi;
    /// <summary>
    /// Seconds left before update advances. While positive and no button is latched, update only
    /// counts it down by Time.deltaTime. Steps set it to 0.5 after their effect ends.
    /// </summary>
    private float m_WaitTimer;
    /// <summary>
    /// Current step of the state machine; starts at LoadInit because that is the enum's zero value.
    /// </summary>
    private eStep m_Step;
    private eSelectButton m_SelectButton;
    /// <summary>
    /// Pixel size that trimming offsets are divided by to become UV coordinates.
    /// </summary>
    private static float ORIGINAL_TEXTURE_SIZE = 512;
    /// <summary>
    /// Result data fetched in initialize. The Get helpers read scores and units from its Local
    /// part, and UnitTextureLoad writes each unit's TextureUid back into it.
    /// </summary>
    private screenArenaResult.ArenaResultData m_ArenaInfo;
    /// <summary>
    /// Shared sub object from the parent arena result object; hidden in initialize and re-activated
    /// at InInit.
    /// </summary>
    private UnityEngine.GameObject m_CommonObjSub;
    private RenditionCountUpDown m_RenditionPlayerExist;
    private RenditionCountUpDown m_RenditionEnemyExist;
    /// <summary>
    /// Created in BeginEffectHp and BeginEffectDamage. The HP and Damage steps call Update on them
    /// each frame and copy DrawValue into the labels until isEnd reports both done.
    /// </summary>
    private RenditionCountUpDown m_RenditionPlayerHp;
    private RenditionCountUpDown m_RenditionEnemyHp;
    private RenditionCountUpDown m_RenditionPlayerDamage;
    private RenditionCountUpDown m_RenditionEnemyDamage;
    /// <summary>
    /// Trophy clones per eScoreType slot. Only the side with the strictly higher score gets one, so
    /// isEndAnim treats a null slot as finished.
    /// </summary>
    private UnityEngine.GameObject[] m_Trophys;
    /// <summary>
    /// Set by CommonUpdate when Next is pressed after the In step; while true, the effect steps
    /// stop waiting on animations and timers. WaitInit clears it so that the same flag then signals
    /// the press that leaves the screen.
    /// </summary>
    private bool m_bSkip;
    /// <summary>
    /// True when the screen reports a ranking result; picks which title message InInit shows.
    /// </summary>
    private bool m_bRankingFlag;
    /// <summary>
    /// Caches every UI reference, sizes the trophy slots and fetches the result data, then hides
    /// this object and the shared sub object until InInit shows them. setupManageObjects must run
    /// before any getManageGameObject call, since those lookups index the list it builds.
    /// </summary>
    public override void initialize() {
        base.initialize();
        // The screen answers this query with an int, and exactly 1 means a ranking result.
        if ((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsResultRanking)==1) {
            m_bRankingFlag = true;
        } else {
            m_bRankingFlag = false;
        }
        setupManageObjects(szUiObjectName);
        m_CommonObjSub = sendMessageScreen(objectArenaResult.eReceiveMessage.GetManageGameObject,new object[]{EUi15Object.Common_Sub}) as UnityEngine.GameObject;
        m_UseUi.PlayerName = getManageGameObject((int)EUiObject.PlayerName).GetComponent<UILabel>();
        m_UseUi.EnemyName = getManageGameObject((int)EUiObject.EnemyName).GetComponent<UILabel>();
        m_UseUi.PlayerNumExist = getManageGameObject((int)EUiObject.PlayerNumExist).GetComponent<UILabel>();
        m_UseUi.PlayerNumHp = getManageGameObject((int)EUiObject.PlayerNumHp).GetComponent<UILabel>();
        m_UseUi.PlayerNumDamage = getManageGameObject((int)EUiObject.PlayerNumDamage).GetComponent<UILabel>();
        m_UseUi.PlayerNumExistPos = getManageGameObject((int)EUiObject.PlayerExistPos).transform.localPosition;
        m_UseUi.PlayerHpPos = getManageGameObject((int)EUiObject.PlayerHpPos).transform.localPosition;
        m_UseUi.PlayerDamagePos = getManageGameObject((int)EUiObject.PlayerDamagePos).transform.localPosition;
        m_UseUi.EnemyNumExist = getManageGameObject((int)EUiObject.EnemyNumExist).GetComponent<UILabel>();
        m_UseUi.EnemyNumHp = getManageGameObject((int)EUiObject.EnemyNumHp).GetComponent<UILabel>();
        m_UseUi.EnemyNumDamage = getManageGameObject((int)EUiObject.EnemyNumDamage).GetComponent<UILabel>();
        m_UseUi.EnemyNumExistPos = getManageGameObject((int)EUiObject.EnemyExistPos).transform.localPosition;
        m_UseUi.EnemyHpPos = getManageGameObject((int)EUiObject.EnemyHpPos).transform.localPosition;
        m_UseUi.EnemyDamagePos = getManageGameObject((int)EUiObject.EnemyDamagePos).transform.localPosition;
        // One UnitInfo per item slot. The loop maps index i to eItemList.Player_00 + i, so i = 5
        // reads the EnemyUnit*_01 objects.
        m_UseUi.UnitInfos = new UseUi.UnitInfo[(int)eItemList.Max];
        int i;
        for (i = 0; i < m_UseUi.UnitInfos.Length; i++) {
            m_UseUi.UnitInfos[i].UnitTexture = GetItemObject((eItemList)((int)eItemList.Player_00 + i),ItemText.UnitTexture).GetComponent<UITexture>();
            m_UseUi.UnitInfos[i].Down = GetItemObject((eItemList)((int)eItemList.Player_00 + i),ItemText.Down);
            m_UseUi.UnitInfos[i].Empty = GetItemObject((eItemList)((int)eItemList.Player_00 + i),ItemText.Empty);
            m_UseUi.UnitInfos[i].Attribute = GetItemObject((eItemList)((int)eItemList.Player_00 + i),ItemText.Attribute);
        }
        // Animation components driven by PlayInAnim, PlayOutAnim and BeginWinLose, and polled by
        // isEndInOutAnim.
        m_UseUi.NamePlateAnim = getManageGameObject((int)EUiObject.NamePlateAnim).animation;
        m_UseUi.CountAnim = getManageGameObject((int)EUiObject.CountAnim).animation;
        m_UseUi.PlayerAnim = getManageGameObject((int)EUiObject.PlayerAnim).animation;
        m_UseUi.EnemyAnim = getManageGameObject((int)EUiObject.EnemyAnim).animation;
        m_UseUi.TrophyAnim = getManageGameObject((int)EUiObject.TrophyAnim).animation;

        m_UseUi.playerDegreeTitleRoot = getManageGameObject((int)EUiObject.PlayerDegreeTitleRoot);
        m_UseUi.playerDegreeTitleTxt = getManageGameObject((int)EUiObject.PlayerDegreeTitleTxt).GetComponent<UILabel>();
        m_UseUi.enemyDegreeTitleRoot = getManageGameObject((int)EUiObject.EnemyDegreeTitleRoot);
        m_UseUi.enemyDegreeTitleTxt = getManageGameObject((int)EUiObject.EnemyDegreeTitleTxt).GetComponent<UILabel>();

        // Six slots, all null until a trophy step fills one.
        m_Trophys = new UnityEngine.GameObject[(int)eScoreType.Max];
        m_ArenaInfo = (screenArenaResult.ArenaResultData)sendMessageScreen(screenArenaResult.eReceiveMessage.GetResultData);
        setActiveFlag(false);
        m_CommonObjSub.SetActive(false);
    }
    public override void _initialize() {
        base._initialize();
    }
    /// <summary>
    /// Runs CommonUpdate first so a Next press becomes a skip before the step machine sees it. The
    /// timer gate is bypassed while a button is latched. The do-while keeps running steps in one
    /// frame as long as the step changes and no wait was set, so an Init step and its polling step
    /// share a frame.
    /// </summary>
    public override void update() {
        CommonUpdate();
        base.update();
        // A latched press skips the countdown, so it takes effect without waiting out the 0.5 s
        // pause.
        if ((m_SelectButton == eSelectButton.None)
            &&(m_WaitTimer > 0.0f)) {
            m_WaitTimer -= UnityEngine.Time.deltaTime;
            return;
        }
        // Checked after each pass: the loop stops once a step leaves m_Step unchanged (still
        // waiting) or sets a positive timer.
        eStep CacheStep = 0;
        do {
            CacheStep = m_Step;
            switch (m_Step) {
            case eStep.LoadInit:
                UnitTextureLoad();
                m_Step = eStep.Load;
                break;
            case eStep.Load:
                // Waits until the texture of every existing unit reports loaded.
                if (!isEndUnitTextureLoad()) {
                    break;
                }
                m_Step = eStep.InInit;
                break;
            case eStep.InInit:
                //メッセージ変更必要なので変更する。
                if (m_bRankingFlag) {
                    sendMessageScreen(objectArenaResult.eReceiveMessage.SetTitleText,new object[]{SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,0x1a9)});
                } else {
                    sendMessageScreen(objectArenaResult.eReceiveMessage.SetTitleText,new object[]{SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,400)});
                }


                // Re-activation runs before the per-object SetActive calls below, so those calls
                // decide the final state of the trophy template and the Down and Empty markers.
                Utility.setActiveFlagGameObjectInChildren(getGameObject(),true);
                Utility.setActiveFlagGameObjectInChildren(m_CommonObjSub,true);
                SettingUnitTexture();
                SettingAttribute();
                // The trophy object only serves as a template that the trophy steps clone, so the
                // original stays hidden.
                getManageGameObject((int)EUiObject.TrophyAnim).SetActive(false);
                eUnit u_Iter;
                // Hides every Down marker until BeginEffectDown shows the dead ones, and shows the
                // Empty marker for slots without a unit.
                for (u_Iter = eUnit.Player_00; u_Iter < eUnit.Max; u_Iter++) {
                    getManageGameObject((int)ITEM_TEXT[((int)eItemList.Player_00 + (int)u_Iter)][(int)ItemText.Down]).SetActive(false);
                    if (m_ArenaInfo.Local.Units[(int)u_Iter].isNotExist) {
                        getManageGameObject((int)ITEM_TEXT[((int)eItemList.Player_00 + (int)u_Iter)][(int)ItemText.Empty]).SetActive(true);
                    } else {
                        getManageGameObject((int)ITEM_TEXT[((int)eItemList.Player_00 + (int)u_Iter)][(int)ItemText.Empty]).SetActive(false);
                    }
                    
                }
                // Blanks the score labels so they stay empty until their own steps write them.
                WriteInit();
                PlayInAnim();
                m_Step = eStep.In;
                break;
            case eStep.In:
                // Also waits for the title animation owned by the parent object.
                if (!isEndInOutAnim()) {
                    break;
                }
                m_Step = eStep.UnitInit;
                break;
            case eStep.UnitInit:
                BeginEffectDown();
                m_Step = eStep.Unit;
                break;
            case eStep.Unit:
                // In skip mode the Down animations are not waited on; otherwise the step waits for
                // all of them and then pauses 0.5 s.
                if (m_bSkip) {
                    m_Step = eStep.ExistInit;
                } else {
                    if (!isEndEffectDown()) {
                        break;
                    }
                    m_WaitTimer = 0.5f;
                    m_Step = eStep.ExistInit;
                }
                break;
            case eStep.ExistInit:
                BeginEffectExist();
                m_Step = eStep.Exist;
                break;
            case eStep.Exist:
                // UpdateEffectExist runs once either way. The non-skip branch moves on as soon as
                // isEndEffectExist reports done, which it does on the first check.
                if (m_bSkip) {
                    UpdateEffectExist();
                    m_Step = eStep.ExistTrophyInit;
                } else {
                    UpdateEffectExist();
                    if (!isEndEffectExist()) {
                        break;
                    }
                    m_WaitTimer = 0.5f;
                    m_Step = eStep.ExistTrophyInit;
                }
                break;
            case eStep.ExistTrophyInit:
                BeginExistTrophy();
                m_Step = eStep.ExistTrophy;
                break;
            case eStep.ExistTrophy:
                // Skipping leaves any cloned trophy playing and moves on without waiting for it.
                if (m_bSkip) {
                    m_Step = eStep.HPInit;
                } else {
                    UpdateExistTrophy();
                    if (!isEndExistTrophy()) {
                        break;
                    }
                    m_WaitTimer = 0.5f;
                    m_Step = eStep.HPInit;
                }
                break;
            case eStep.HPInit:
                BeginEffectHp();
                m_Step = eStep.HP;
                break;
            case eStep.HP:
                // Full is called before UpdateEffectHp, so the labels are written from the
                // renditions' state after that call within the same frame.
                if (m_bSkip) {
                    m_RenditionPlayerHp.Full();
                    m_RenditionEnemyHp.Full();
                    UpdateEffectHp();
                    m_Step = eStep.HpTrophyInit;
                } else {
                    UpdateEffectHp();
                    if (!isEndEffectHp()) {
                        break;
                    }
                    m_WaitTimer = 0.5f;
                    m_Step = eStep.HpTrophyInit;
                }
                break;
            case eStep.HpTrophyInit:
                BeginHpTrophy();
                m_Step = eStep.HpTrophy;
                break;
            case eStep.HpTrophy:
                if (m_bSkip) {
                    m_Step = eStep.DamageInit;
                } else {
                    UpdateHpTrophy();
                    if (!isEndHpTrophy()) {
                        break;
                    }
                    m_WaitTimer = 0.5f;
                    m_Step = eStep.DamageInit;
                }
                break;
            case eStep.DamageInit:
                BeginEffectDamage();
                m_Step = eStep.Damage;
                break;
            case eStep.Damage:
                // Same skip handling as the HP step, applied to the damage renditions.
                if (m_bSkip) {
                    m_RenditionPlayerDamage.Full();
                    m_RenditionEnemyDamage.Full();
                    UpdateEffectDamage();
                    m_Step = eStep.DamageTrophyInit;
                } else {
                    UpdateEffectDamage();
                    if (!isEndEffectDamage()) {
                        break;
                    }
                    m_WaitTimer = 0.5f;
                    m_Step = eStep.DamageTrophyInit;
                }
                break;
            case eStep.DamageTrophyInit:
                BeginDamageTrophy();
                m_Step = eStep.DamageTrophy;
                break;
            case eStep.DamageTrophy:
                if (m_bSkip) {
                    m_Step = eStep.WinLoseInit;
                } else {
                    UpdateDamageTrophy();
                    if (!isEndDamageTrophy()) {
                        break;
                    }
                    m_WaitTimer = 0.5f;
                    m_Step = eStep.WinLoseInit;
                }
                break;
            case eStep.WinLoseInit:
                BeginWinLose();
                m_Step = eStep.WinLose;
                break;
            case eStep.WinLose:
                if (m_bSkip) {
                    //ここでWINorLOSE表示はすぐに出るようにする。
                    m_Step = eStep.WaitInit;
                    m_WaitTimer = 0;
                } else {
                    if (!isEndWinLose()) {
                        break;
                    }
                    m_WaitTimer = 0.5f;
                    m_Step = eStep.WaitInit;
                }
                break;
            case eStep.WaitInit:
                // Clears any press latched during the skip so leaving needs a fresh Next press,
                // and clears m_bSkip so CommonUpdate can set it again.
                m_SelectButton = eSelectButton.None;
                m_Step = eStep.Wait;
                m_bSkip = false;
                break;
            case eStep.Wait:
                DebugNext();
                // m_bSkip becomes true again only through CommonUpdate on a new Next press, which
                // it accepts because m_Step is now past In.
                if (!m_bSkip) {
                    break;
                }
                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                m_Step = eStep.OutInit;
                break;
            case eStep.OutInit:
                PlayOutAnim();
                m_Step = eStep.Out;
                break;
            case eStep.Out:
                if (!isEndInOutAnim()) {
                    break;
                }
                // A win, or a result the screen reports as ranking, goes to the next category;
                // otherwise the screen switches to the friend-request category. The ranking state
                // is queried again here instead of reading m_bRankingFlag.
                if (isWin()||(int)sendMessageScreen(screenMyPage.eReceiveMessage.IsResultRanking)==1) {
                    sendMessageScreen(screenArenaResult.eReceiveMessage.NextCategory);
                } else {
                    sendMessageScreen(screenArenaResult.eReceiveMessage.ChangeCategory,new object[]{screenArenaResult.eCategory.FriendRequest});
                }
                m_Step = eStep.End;
                break;
            case eStep.End:
                // The step stays at End, so every later update keeps this object inactive.
                setActiveFlag(false);
                break;
            }
        }while((m_WaitTimer<=0.0f)&&(CacheStep!=m_Step));
    }
    public override void prepareDraw() {
        base.prepareDraw();
    }
    public override void prepareProg() {
        base.prepareProg();
    }
    public override bool dead() {
        return base.dead();
    }

    public override void release() {
        // Deactivates this object before the base release runs.
        setActiveFlag(false);
        base.release();
    }
    public override bool sendButtonMessage(InputReceiveParam pParam) {
        // Only a Next press from the ArenaResult button group is latched; the message still goes
        // to the base class and its result is returned.
        if (pParam.iId_ == (int)eButtonUniqueId.ArenaResult) {
            eButtonLocalId ButtonId = (eButtonLocalId)pParam.iLocalId_;
            switch (ButtonId) {
            case eButtonLocalId.Next:
                m_SelectButton = eSelectButton.Next;
                break;
            }
        }
        return base.sendButtonMessage(pParam);
    }
    private void CommonUpdate() {
        // Turns a latched Next press into a skip, but only once the step is past In. A press
        // during loading or the in animation stays latched in m_SelectButton until then.
        if (!m_bSkip) {
            if (m_SelectButton == eSelectButton.Next) {
                if (m_Step > eStep.In) {
                    m_SelectButton = eSelectButton.None;
                    m_bSkip = true;
                    m_WaitTimer = 0.0f;
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                }
            }
        }
    }
    private UnityEngine.GameObject GetItemObject(eItemList in_ItemList,ItemText in_ItemText) {
        // For example, (Player_02, Attribute) returns the object registered for
        // EUiObject.PlayerUnitAttribute_02.
        return getManageGameObject((int)ITEM_TEXT[(int)in_ItemList][(int)in_ItemText]);
    }
    private string GetPlayerName() {
        // The nickname comes from the my-page player data returned by the screen, not from the
        // arena result.
        INetReqMypages_getSyncMypageData.SPlayerData PlayerData =
            (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
        return PlayerData.playerRef.nickname;
    }
    private string GetEnemyName() {
        return m_ArenaInfo.Menu.EnemyName;
    }
    private int GetPlayerExist() {
        return m_ArenaInfo.Local.PlayerExist;
    }
    private int GetEnemyExist() {
        return m_ArenaInfo.Local.EnemyExist;
    }
    private int GetPlayerHp() {
        return m_ArenaInfo.Local.PlayerHp;
    }
    private int GetEnemyHp() {
        return m_ArenaInfo.Local.EnemyHp;
    }
    private int GetPlayerDamage() {
        return m_ArenaInfo.Local.PlayerDamage;
    }
    private int GetEnemyDamage() {
        return m_ArenaInfo.Local.EnemyDamage;
    }
    private bool isWin() {
        return m_ArenaInfo.Local.isWin;
    }
    private void SettingUnitTexture() {
        // Assigns textures slot by slot in list order, so the unit list must not hold more entries
        // than UnitInfos' eight.
        int cnt = 0;
        foreach(GameManager.ArenaResultData.UnitInfo Info in m_ArenaInfo.Local.Units){
            m_UseUi.UnitInfos[cnt].UnitTexture.mainTexture = ResourceManager.getTexture(Info.TextureUid);
            SettingTriming(ref m_UseUi.UnitInfos[cnt].UnitTexture,Info.TrimingX,Info.TrimingY);
            cnt++;
        }
    }
    //トリミング 使用している画像はすべて512以下の二の累乗である為、このままでも良いと思う。
    private void SettingTriming(ref UITexture io_Texture,int in_TrimingX,int in_TrimingY) {
        UnityEngine.Rect Rect = io_Texture.uvRect;
        Rect.x = (float)in_TrimingX / ORIGINAL_TEXTURE_SIZE;
        Rect.y = 1.0f - (((float)in_TrimingY) / ORIGINAL_TEXTURE_SIZE) - Rect.height;
        io_Texture.uvRect = Rect;
    }
    private void SettingAttribute() {
        // Shows the colour sprite only for existing units; cnt advances for every entry so slots
        // stay aligned with the unit list.
        int cnt = 0;
        foreach(GameManager.ArenaResultData.UnitInfo Info in m_ArenaInfo.Local.Units) {
            if (Info.isExist) {
                m_UseUi.UnitInfos[cnt].Attribute.SetActive(true);
                Utility.setSpriteNo(m_UseUi.UnitInfos[cnt].Attribute,szUiSpriteName[Info.Attribute]);
            } else {
                m_UseUi.UnitInfos[cnt].Attribute.SetActive(false);
            }
            cnt++;
        }
    }
    /// <summary>
    /// Names are written at once. An empty degree title hides its whole plate instead of showing a
    /// blank label.
    /// </summary>
    private void WriteInit() {
        m_UseUi.PlayerName.text = GetPlayerName();
        m_UseUi.EnemyName.text = GetEnemyName();
        m_UseUi.PlayerNumExist.text = string.Empty;
        m_UseUi.PlayerNumHp.text = string.Empty;
        m_UseUi.PlayerNumDamage.text = string.Empty;
        m_UseUi.EnemyNumExist.text = string.Empty;
        m_UseUi.EnemyNumHp.text = string.Empty;
        m_UseUi.EnemyNumDamage.text = string.Empty;

        if (m_ArenaInfo.Local.playerDegreeTitleTxt == string.Empty)
         {
            m_UseUi.playerDegreeTitleRoot.SetActive(false);
         }
         else
         {
            m_UseUi.playerDegreeTitleRoot.SetActive(true);
            m_UseUi.playerDegreeTitleTxt.text = m_ArenaInfo.Local.playerDegreeTitleTxt;
         }

        if (m_ArenaInfo.Local.enemyDegreeTitleTxt == string.Empty)
        {
            m_UseUi.enemyDegreeTitleRoot.SetActive(false);
        } else
		{
            m_UseUi.enemyDegreeTitleRoot.SetActive(true);
            m_UseUi.enemyDegreeTitleTxt.text = m_ArenaInfo.Local.enemyDegreeTitleTxt;
		}
    }
    /// <summary>
    /// Builds bust-up download paths, then requests a texture load for each existing unit and
    /// stores the returned id on that unit. The path index also advances for missing units, so
    /// Paths[i] always belongs to Units[i].
    /// </summary>
    private void UnitTextureLoad() {
        int UnitNum = m_ArenaInfo.Local.Units.Count;
        string[] Paths = new string[UnitNum];
        int cnt = 0;
        foreach(GameManager.ArenaResultData.UnitInfo Info in m_ArenaInfo.Local.Units) {
            if (Info.isNotExist) {
                cnt++;
                continue;
            }
            if (Info.isLeader) {
                Paths[cnt] = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng,Info.ImageNo);
            } else {
                Paths[cnt] = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng,Info.ImageNo);
            }
            cnt++;
        }
        for (cnt = 0; cnt < UnitNum; cnt++) {
            if (m_ArenaInfo.Local.Units[cnt].isExist) {
                m_ArenaInfo.Local.Units[cnt].TextureUid = ResourceManager.requestLoad(Paths[cnt],EResourceDataType.TEXTURE,EResourceLocation.OVER_RIDE,false);
            } else {
                m_ArenaInfo.Local.Units[cnt].TextureUid = 0;
            }
        }
    }
    /// <summary>
    /// Missing units are skipped, so a list with no existing units counts as loaded at once.
    /// </summary>
    private bool isEndUnitTextureLoad() {
        foreach(GameManager.ArenaResultData.UnitInfo Info in m_ArenaInfo.Local.Units) {
            if (Info.isNotExist) {
                continue;
            }
            if (ResourceManager.isLoaded(Info.TextureUid) == false) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Shows and plays the Down effect only for dead units. The clip is found by offsetting from
    /// DownPlayer_00: Enemy_02 has value 6, and DownPlayer_00 + 6 is DownEnemy_02.
    /// </summary>
    private void BeginEffectDown() {
        eUnit Iter;
        for (Iter = 0; Iter < eUnit.Max; Iter++) {
            // Units is indexed 0..7 here, so the result must hold eight entries in eUnit order.
            if (m_ArenaInfo.Local.Units[(int)Iter].isNotExist) {
                continue;
            }
            if (m_ArenaInfo.Local.Units[(int)Iter].isDeath) {
                m_UseUi.UnitInfos[(int)Iter].Down.SetActive(true);
                //もしデスならダウン再生
                m_UseUi.UnitInfos[(int)Iter].Down.animation.Play(GetAnimName((eUiAnim.DownPlayer_00 + (int)Iter)));
            }
        }
    }
    /// <summary>
    /// Polls the Down animation of every existing unit, dead or not.
    /// </summary>
    private bool isEndEffectDown() {
        eUnit Iter;
        for (Iter = 0; Iter < eUnit.Max; Iter++) {
            if (m_ArenaInfo.Local.Units[(int)Iter].isNotExist) {
                continue;
            }
            if (m_UseUi.UnitInfos[(int)Iter].Down.animation.isPlaying) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Surviving counts are written directly with no count-up, so the Exist step finishes on its
    /// first pass.
    /// </summary>
    private void BeginEffectExist() {
        m_UseUi.PlayerNumExist.text = GetPlayerExist().ToString();
        m_UseUi.EnemyNumExist.text = GetEnemyExist().ToString();
    }
    private void UpdateEffectExist() { }
    private bool isEndEffectExist() { return true; }
    /// <summary>
    /// Clones the trophy template at the anchor of the side with more surviving units. A tie
    /// creates no trophy and leaves both slots null.
    /// </summary>
    private void BeginExistTrophy() {
        int PlayerExist = GetPlayerExist();
        int EnemyExist = GetEnemyExist();
        if (PlayerExist > EnemyExist) {
            m_Trophys[(int)eScoreType.PlayerExist] = Utility.cloneGameObject(getManageGameObject((int)EUiObject.TrophyAnim),"PlayerExistTrophy",true);
            m_Trophys[(int)eScoreType.PlayerExist].transform.localPosition = getManageGameObject((int)EUiObject.PlayerExistPos).transform.localPosition;
            m_Trophys[(int)eScoreType.PlayerExist].animation.Play(GetAnimName(eUiAnim.TrophyIn));
        } else if (PlayerExist < EnemyExist) {
            m_Trophys[(int)eScoreType.EnemyExist] = Utility.cloneGameObject(getManageGameObject((int)EUiObject.TrophyAnim),"EnemyExistTrophy",true);
            m_Trophys[(int)eScoreType.EnemyExist].transform.localPosition = getManageGameObject((int)EUiObject.EnemyExistPos).transform.localPosition;
            m_Trophys[(int)eScoreType.EnemyExist].animation.Play(GetAnimName(eUiAnim.TrophyIn));
        }
    }
    private void UpdateExistTrophy() { }
    /// <summary>
    /// A null slot counts as ended through isEndAnim, so a tie or a one-sided trophy never blocks
    /// the step.
    /// </summary>
    private bool isEndExistTrophy() {
        if (!isEndAnim(m_Trophys[(int)eScoreType.PlayerExist])) {
            return false;
        }
        if (!isEndAnim(m_Trophys[(int)eScoreType.EnemyExist])) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Fresh renditions are built from this result's HP values; the HP step updates and polls them.
    /// The second argument is 0 for both sides.
    /// </summary>
    private void BeginEffectHp() {
        m_RenditionPlayerHp = new RenditionCountUpDown(GetPlayerHp(),0);
        m_RenditionEnemyHp = new RenditionCountUpDown(GetEnemyHp(),0);
    }
    private void UpdateEffectHp() {
        m_RenditionPlayerHp.Update();
        m_RenditionEnemyHp.Update();
        m_UseUi.PlayerNumHp.text=m_RenditionPlayerHp.DrawValue.ToString();
        m_UseUi.EnemyNumHp.text=m_RenditionEnemyHp.DrawValue.ToString();
    }
    /// <summary>
    /// True only when both renditions report end.
    /// </summary>
    private bool isEndEffectHp() {
        if (!m_RenditionPlayerHp.isEnd()) {
            return false;
        }
        if (!m_RenditionEnemyHp.isEnd()) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same rule as BeginExistTrophy for remaining HP: the strictly larger side gets a trophy at
    /// its HP anchor, and equal HP gives none.
    /// </summary>
    private void BeginHpTrophy() {
        int PlayerHp = GetPlayerHp();
        int EnemyHp = GetEnemyHp();
        if (PlayerHp > EnemyHp) {
            m_Trophys[(int)eScoreType.PlayerHp] = Utility.cloneGameObject(getManageGameObject((int)EUiObject.TrophyAnim),"PlayerHpTrophy",true);
            m_Trophys[(int)eScoreType.PlayerHp].transform.localPosition = getManageGameObject((int)EUiObject.PlayerHpPos).transform.localPosition;
            m_Trophys[(int)eScoreType.PlayerHp].animation.Play(GetAnimName(eUiAnim.TrophyIn));
        } else if (PlayerHp < EnemyHp) {
            m_Trophys[(int)eScoreType.EnemyHp] = Utility.cloneGameObject(getManageGameObject((int)EUiObject.TrophyAnim),"EnemyHpTrophy",true);
            m_Trophys[(int)eScoreType.EnemyHp].transform.localPosition = getManageGameObject((int)EUiObject.EnemyHpPos).transform.localPosition;
            m_Trophys[(int)eScoreType.EnemyHp].animation.Play(GetAnimName(eUiAnim.TrophyIn));
        }
    }
    private void UpdateHpTrophy() { }
    private bool isEndHpTrophy() {
        if (!isEndAnim(m_Trophys[(int)eScoreType.PlayerHp])) {
            return false;
        }
        if (!isEndAnim(m_Trophys[(int)eScoreType.EnemyHp])) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Creates the damage renditions that the Damage step updates and polls, mirroring
    /// BeginEffectHp.
    /// </summary>
    private void BeginEffectDamage() {
        m_RenditionPlayerDamage = new RenditionCountUpDown(GetPlayerDamage(),0);
        m_RenditionEnemyDamage = new RenditionCountUpDown(GetEnemyDamage(),0);
    }
    private void UpdateEffectDamage() {
        m_RenditionPlayerDamage.Update();
        m_RenditionEnemyDamage.Update();
        m_UseUi.PlayerNumDamage.text=m_RenditionPlayerDamage.DrawValue.ToString();
        m_UseUi.EnemyNumDamage.text=m_RenditionEnemyDamage.DrawValue.ToString();
    }
    private bool isEndEffectDamage() {
        if (!m_RenditionPlayerDamage.isEnd()) {
            return false;
        }
        if (!m_RenditionEnemyDamage.isEnd()) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same comparison for damage. For example, player 1200 against enemy 900 clones
    /// PlayerDamageTrophy at the player damage anchor and leaves the enemy slot null.
    /// </summary>
    private void BeginDamageTrophy() {
        int PlayerDamage = GetPlayerDamage();
        int EnemyDamage = GetEnemyDamage();
        if (PlayerDamage > EnemyDamage) {
            m_Trophys[(int)eScoreType.PlayerDamage] = Utility.cloneGameObject(getManageGameObject((int)EUiObject.TrophyAnim),"PlayerDamageTrophy",true);
            m_Trophys[(int)eScoreType.PlayerDamage].transform.localPosition = getManageGameObject((int)EUiObject.PlayerDamagePos).transform.localPosition;
            m_Trophys[(int)eScoreType.PlayerDamage].animation.Play(GetAnimName(eUiAnim.TrophyIn));
        } else if (PlayerDamage < EnemyDamage) {
            m_Trophys[(int)eScoreType.EnemyDamage] = Utility.cloneGameObject(getManageGameObject((int)EUiObject.TrophyAnim),"EnemyDamageTrophy",true);
            m_Trophys[(int)eScoreType.EnemyDamage].transform.localPosition = getManageGameObject((int)EUiObject.EnemyDamagePos).transform.localPosition;
            m_Trophys[(int)eScoreType.EnemyDamage].animation.Play(GetAnimName(eUiAnim.TrophyIn));
        }
    }
    private void UpdateDamageTrophy() { }
    private bool isEndDamageTrophy() {
        if (!isEndAnim(m_Trophys[(int)eScoreType.PlayerDamage])) {
            return false;
        }
        if (!isEndAnim(m_Trophys[(int)eScoreType.EnemyDamage])) {
            return false;
        }
        return true;
    }
    private void BeginWinLose() {
        // The win flag picks both side clips and the jingle together; when it is false, the
        // player-lose and enemy-win clips play with the lose jingle.
        if (isWin()) {
            m_UseUi.PlayerAnim.Play(GetAnimName(eUiAnim.PlayerWin));
            m_UseUi.EnemyAnim.Play(GetAnimName(eUiAnim.EnemyLose));
            GameManager.playJingle(GameManager.eJingleType.JingleType_ArenaWin);
        } else {
            m_UseUi.PlayerAnim.Play(GetAnimName(eUiAnim.PlayerLose));
            m_UseUi.EnemyAnim.Play(GetAnimName(eUiAnim.EnemyWin));
            GameManager.playJingle(GameManager.eJingleType.JingleType_ArenaLose);
        }
    }
    /// <summary>
    /// Reports done at once, so the WinLose step only adds its 0.5 s pause and does not wait for
    /// the clips.
    /// </summary>
    private bool isEndWinLose() {
        return true;
    }
    private string GetAnimName(eUiAnim in_Anim) {
        // Returns the clip name at the enum's position in szUiAnimName.
        return szUiAnimName[(int)in_Anim];
    }
    /// <summary>
    /// Starts the parent's title and window in-animations by message, plus the four local ones;
    /// isEndInOutAnim later polls these.
    /// </summary>
    private void PlayInAnim() {
        DebugLog.Print("play in anim",DebugLog.Category.ALL);
        sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimTitleIn);
        sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimWindowIn);
        m_UseUi.NamePlateAnim.Play(GetAnimName(eUiAnim.NameIn));
        m_UseUi.CountAnim.Play(GetAnimName(eUiAnim.CountIn));
        m_UseUi.PlayerAnim.Play(GetAnimName(eUiAnim.PlayerIn));
        m_UseUi.EnemyAnim.Play(GetAnimName(eUiAnim.EnemyIn));
    }
    /// <summary>
    /// Mirror of PlayInAnim using the out clips; the Out step waits on isEndInOutAnim before
    /// reporting the result.
    /// </summary>
    private void PlayOutAnim() {
        sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimTitleOut);
        sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimWindowOut);
        m_UseUi.NamePlateAnim.Play(GetAnimName(eUiAnim.NameOut));
        m_UseUi.CountAnim.Play(GetAnimName(eUiAnim.CountOut));
        m_UseUi.PlayerAnim.Play(GetAnimName(eUiAnim.PlayerOut));
        m_UseUi.EnemyAnim.Play(GetAnimName(eUiAnim.EnemyOut));
    }
    /// <summary>
    /// Done only when none of the four local animations is playing and the parent reports its title
    /// animation stopped; the window animation is not polled here.
    /// </summary>
    private bool isEndInOutAnim() {
        if (m_UseUi.NamePlateAnim.isPlaying) {
            return false;
        }
        if (m_UseUi.CountAnim.isPlaying) {
            return false;
        }
        if (m_UseUi.PlayerAnim.isPlaying) {
            return false;
        }
        if (m_UseUi.EnemyAnim.isPlaying) {
            return false;
        }

        if((bool)sendMessageScreen(objectArenaResult.eReceiveMessage.IsPlayAnimTitle)){
            return false;
        }

        return true;
    }
    /// <summary>
    /// True for a null object or one without an Animation, so empty trophy slots never hold a step.
    /// </summary>
    private bool isEndAnim(UnityEngine.GameObject in_Obj) {
        if ((null!=in_Obj)&&(null!=in_Obj.animation)) {
            return in_Obj.animation.isPlaying==false;
        }
        return true;
    }
    private void DebugNext() {
    }
}
