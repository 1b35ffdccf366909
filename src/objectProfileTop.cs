/*
 * Shows a player profile page: the player's nickname, user ID, level, total attack, comment,
 * title, footprint message, up to four party characters and an optional pair character. Setup
 * pulls the profile, the user ID and the title from the parent object and fills every label and
 * sprite. The parent then drives the page through UpdatePhase, whose In and Out phases run the
 * slide animations and whose Wait phase runs a small step machine. That machine opens child
 * objects for title, nickname and comment editing, sends friend requests and shows result dialogs.
 * Button presses only record a choice in selectButton_ or view_, and the next Wait poll acts on
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------
/// マイページ
//------------------------------------------------------------------------
public class objectProfileTop : Base2DObject
{
    /// <summary>
    /// Keys for the managed UI objects. Each value is cast to int wherever a managed object is
    /// looked up, so its position lines up entry for entry with the name at the same position in
    /// szUiObjectName. Max equals the number of names (30). chara_parent_A through chara_parent_D
    /// must stay consecutive because Setup reaches slot i as chara_parent_A + i.
    /// </summary>
    private enum EUiObject
    {
        chara_title,             // キャラの名前画像オブジェクト
        UI_32_player_info,       // プレイヤー情報
        character_unit,          // キャラユニット
        chara_parent_A,          // 1キャラ
        chara_parent_B,          // 2キャラ
        chara_parent_C,          // 3キャラ
        chara_parent_D,          // 4キャラ
        total_attack_label,      // 合計攻撃ラベル.
        total_attack_text,       // 合計攻撃
        Lv_01,                   // Lvというラベル
        Lv_num_01,               // プレイヤーのレベルが表示されるラベル
        comment,                 // コメント
        Button_comment,          // コメントボタン
        change_name,             // 名前を変えるボタン
        friend_application,      // 申請状況を見るボタン
        degree_browse,           // 称号を見る(確認する)ボタン
        chara_title_text,        // キャラの名前Text
        Button_semseki,          // あしあとボタン
        pair_bg,                 // ペアキャラクター背景
        pair_texture,            // ペアキャラクター画像
        button_case_1,           // ユニットボタンケース
        button_case_2,           // ペアキャラボタンケース
        footprint_button_widget, // 灰跡TELOP
        new_comment,             // 新しい足跡
        unit_bg_texture,         // パーティキャラクター背景
        unit_long_tap,           // パーティキャラクター長押しorタップ
        uid_number,              // プレイヤーユーザーID番号

        uid_label,               // プレイヤーユーザーIDラベル

        // UI_32
        button_back,             // 戻る
        degree_name_t,           // 称号を見る
        Max,
    };

    /// <summary>
    /// Caps charaCount_ and the number of chara_parent slots Setup fills; four matches the
    /// chara_parent_A to chara_parent_D entries.
    /// </summary>
    const int CHARA_MAX = 4; // 表示できるキャラの最大数

    /// <summary>
    /// Image id passed with UI_back_profile when Setup loads the party background texture.
    /// </summary>
    const int BG_ID = 1;

    /// <summary>
    /// Each feature uses a pair of steps: the Init step does one-time setup (disabling input,
    /// creating a child object or request) and moves on, and the next step is polled on every Wait
    /// phase until the work ends, then returns to WaitInit.
    /// </summary>
    private enum eStep
    {
        WaitInit = 0,
        Wait,                   // 選択待ち

        UserTitleSelectInit,    // 初期化
        UserTitleSelect,        // ユーザー称号選択

        NameEditInit,           // 初期化
        NameEdit,               // ニックネーム入力

        CommentEditInit,        // 初期化
        CommentEdit,            // コメント入力

        FriendRequestInit,      // 初期化
        FriendRequest,          // フレンド申請

        DialogInit,
        Dialog,
    };

    /// <summary>
    /// Names handed to setupManageObjects in initialize. They must stay in the same order as
    /// EUiObject, because managed objects are fetched by that enum's int value.
    /// </summary>
    static readonly string[] szUiObjectName =
    {
        //　大枠マイページ
        "chara_title",              // キャラの名前画像オブジェクト
        "UI_32_player_info",        // プレイヤー情報
        "character_unit",           // キャラユニット
        "chara_parent_A",           // 1キャラ
        "chara_parent_B",           // 2キャラ
        "chara_parent_C",           // 3キャラ
        "chara_parent_D",           // 4キャラ
        "total_attack_label",       // 合計攻撃ラベル.
        "total_attack_text",        // 合計攻撃
        "Lv_01",                    // Lvというラベル
        "Lv_num_01",                // プレイヤーのレベルが表示されるラベル
        "comment",                  // コメント
        "Button_comment",           // コメントボタン
        "change_name",              // 名前を変えるボタン
        "friend_application",       // 申請状況を見るボタン
        "degree_browse",            // 称号を見る(確認する)ボタン
        "chara_title_text",         // キャラの名前Text
        "Button_semseki",           // あしあとボタン
        "pair_bg",                  // ペアキャラクター背景
        "pair_texture",             // ペアキャラクター画像
        "button_case_1",            // ユニットボタンケース.
        "button_case_2",            // ペアキャラボタンケース
        "footprint_button_widget",  // 灰跡TELOP
        "new_comment",              // 新しい足跡
        "unit_bg_texture",          // パーティキャラクター背景
        "unit_long_tap",            // パーティキャラクター長押しorタップ
        "uid_number",               // プレイヤーユーザーID番号
        "uid_label",                // プレイヤーユーザーIDラベル

        // UI_32
        "chara_back",               // 背景戻る
        "degree_name_t"             // 称号を見る
    };

    /// <summary>
    /// Pairs the in and out animation clip names for one managed object. ANIM_TABLE lists only
    /// chara_title and UI_32_player_info, so only these two are played in InInit and OutInit, and
    /// only their isPlaying state is checked in the In and Out phases.
    /// </summary>
    private struct AnimTable
    {
        public string inAnim;
        public string outAnim;
    }

    /// <summary>
    /// Messages this object sends to itself. CharaLongPress is registered on each character's
    /// long-press controller in Setup. CharaTap is handled in messageCallback.
    /// </summary>
    private enum eReceiveMessage
    {
        CharaTap,
        CharaLongPress,
    }

    // アニメーション定義
    private Dictionary<EUiObject, AnimTable> ANIM_TABLE = new Dictionary<EUiObject, AnimTable>()
                                                          {
                                                              {
                                                                  EUiObject.chara_title,
                                                                  new AnimTable { inAnim = "UI_32_high_in", outAnim = "UI_32_high_out" }
                                                              },
                                                              {
                                                                  EUiObject.UI_32_player_info,
                                                                  new AnimTable { inAnim = "UI_32_fade_in", outAnim = "UI_32_fade_out" }
                                                              },
                                                          };

    /// <summary>
    /// Holds the parts built for one displayed party slot: the slot's parent object, its texture
    /// and loader, and the long-press controller added as a child object.
    /// </summary>
    class CharaObject
    {
        public GameObject parent;
        public UITexture texture;
        public UILoadTexture loadTexture;
        public LongPressInputController longPressInput;
    }

    /// <summary>
    /// Sprite names indexed directly by unit.attribute, so an attribute outside 0 to 4 throws
    /// IndexOutOfRangeException in Setup.
    /// </summary>
    private readonly string[] ATTR_ICON =
    {
        "element-red",      //0.赤
        "element-blue",     //1.青
        "element-green",    //2.緑
        "element-yellow",   //3.黄
        "element-purple",   //4.紫
    };

    /// <summary>
    /// Reported to the parent as the result of each Wait phase poll. WaitInit resets it to Top, and
    /// buttons or steps set Close or Footprints.
    /// </summary>
    private UIProfile.View view_ = UIProfile.View.Top;
    /// <summary>
    /// Last phase passed to UpdatePhase. sendButtonMessage accepts input only while it is Wait.
    /// </summary>
    private UIProfile.ViewPhase phase_;
    /// <summary>
    /// Rebuilt on every Setup call. The previous array is used only to kill its long-press
    /// controllers first.
    /// </summary>
    private CharaObject[] charaObject_;
    private INetReqMenus_getProfileData.SResponce profileData_;
    private INetReqMypages_getSyncMypageData.STitleInfo titleInfo_;
    /// <summary>
    /// Number of units shown: min(unitList.Count, CHARA_MAX). It decides whether rotation is turned
    /// on (more than one unit) and is restored to profileCharacter_ when the party view is chosen.
    /// </summary>
    private int charaCount_;
    private ProfileCharacter profileCharacter_;
    private UILabel nameLabel_;
    private UILabel commentLabel_;
    private UILabel uidLabel_;
    private UILabel userTitleLabel_;
    private eStep step_;
    private UIProfile.ButtonId selectButton_;
    /// <summary>
    /// Id of the child object opened by the current edit step. The polling step waits until the
    /// screen reports it is no longer alive.
    /// </summary>
    private uint childObjectId_;
    /// <summary>
    /// True when the profile's user ID equals the local player's ID. It chooses which buttons show
    /// and is passed to the title selector and the character info parameter.
    /// </summary>
    private bool isMyProfile_;
    private ulong playerId_;
    private GameObject unitButton_;
    private GameObject pairButton_;
    /// <summary>
    /// Zero means no voice has been started yet. Otherwise it holds the handle of the last voice so
    /// PlayVoice can stop it before starting another.
    /// </summary>
    private uint voiceHandle_;
    private INetReqFriends_sendRequest netReqRequest_;
    /// <summary>
    /// Message for the next result dialog; it must be set before the step moves to DialogInit.
    /// </summary>
    private string dialogText_;
    /// <summary>
    /// Kept after the dialog is built so the Dialog step can poll resultFix and sendButtonMessage
    /// can see whether a dialog is still open.
    /// </summary>
    private CommonDialog.Mediator dialogMediator_;
    /// <summary>
    /// Set by the Close message; the Wait step checks it before any pending button choice, so it
    /// overrides them.
    /// </summary>
    private bool close_;
    /// <summary>
    /// True from a character long press until update learns from the screen that the character info
    /// view has closed. While true, the system back button is not turned into TopBack.
    /// </summary>
    private bool isInfoCharacter_;
    /// <summary>
    /// Parent object under which the title selection child is created in UserTitleSelectInit.
    /// </summary>
    private GameObject userTitleObject_;
    /// <summary>
    /// Remembers whether the friend request button may be enabled. setActiveButton ANDs it in, so
    /// after a successful request, re-enabling the buttons does not turn this one back on.
    /// </summary>
    private bool friendButtonEnable_;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
        // Registers the managed objects by name; it must come before Setup, which reads every
        // label and button through getManageGameObject.
        setupManageObjects(szUiObjectName);

        // Looks up the title list anchor inside the loaded UI_32 resource by the path Camera,
        // Anchor, UI_32_degree_my_list.
        userTitleObject_ = Utility.findChildObjectPath(ResourceManager.getLoadedGameObject("UI_32"), new string[] { "Camera", "Anchor", "UI_32_degree_my_list" });
        
        // Setup fills the page and leaves phase_ Out and step_ WaitInit, so the page waits for the
        // parent's phase messages.
        Setup();

        // Cleared after Setup so a fresh page does not close on its first Wait poll.
        close_ = false;
    }
    
    /// <summary>
    /// ニックネームを設定
    /// </summary>
    /// <param name="name"></param>
    private void SetNickname(string name)
    {
        // Formats the name through the PROFILE_TOP_PLAYER_NAME message rather than showing the raw
        // string.
        nameLabel_.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_PLAYER_NAME, name);
    }

    /// <summary>
    /// プレイヤーIDを設定
    /// </summary>
    /// <param name="id"></param>
    private void SetPlayerId(ulong id)
    {
        // The ID goes through the PROFILE_TOP_ID_NUM message format, so the label shows formatted
        // text rather than the bare number.
        uidLabel_.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_ID_NUM, id);
    }

    /// <summary>
    /// コメントを設定.
    /// </summary>
    /// <param name="comment"></param>
    private void SetComment(string comment)
    {
        // Used both by Setup and after a comment edit, so both paths format the text the same way.
        commentLabel_.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_PLAYER_COMMENT, comment);
    }

    /// <summary>
    /// ボイスの再生
    /// </summary>
    /// <param name="voiceNo"></param>
    private void PlayVoice(int voiceNo)
    {
        // Negative numbers mean no voice; callers use -1 when no voice entry is found.
        if (voiceNo >= 0)
        {
            // 前回再生していなら停止.
            if (0 < voiceHandle_) SystemManager.getSoundManager().StopVoice(voiceHandle_, 0.5f);
            // Logs the voice number before the stop-then-play sequence; the previous voice is
            // stopped with 0.5f passed to StopVoice, and the new handle replaces voiceHandle_.
            Debug.Log(voiceNo);
            // 新規に再生する１
            voiceHandle_ = SystemManager.getSoundManager().PlayVoice(voiceNo);
        }
    }

    /// <summary>
    /// Rebuilds the whole page from the parent's current profile data. It runs from initialize and
    /// again on the ChangePlayerId message, so every step must be safe to repeat. It reads the
    /// profile, user ID and title from the parent, builds one slot per unit, then sets the pair
    /// view, labels, buttons and footprint message, and finally resets phase_ and step_.
    /// </summary>
    private void Setup()
    {
        // On a rerun, the long-press controllers of the previous slots are asked to die before the
        // array is replaced, so old controllers do not stay attached and keep firing with stale
        // unit data.
        if (charaObject_ != null)
        {
            foreach (var chara in charaObject_)
            {
                if (chara.longPressInput != null) chara.longPressInput.requestDead();
            }
        }

        //プロフィール初期化
        profileData_ = sendMessageParent(objectProfile.eReceiveMessage.GetProfileData) as INetReqMenus_getProfileData.SResponce;

        // ユーザーIDを取得.
        playerId_ = (ulong) sendMessageParent(objectProfile.eReceiveMessage.GetProfileUserId);

        // 称号
        titleInfo_ = (INetReqMypages_getSyncMypageData.STitleInfo) sendMessageParent(objectProfile.eReceiveMessage.GetTitleInfo);

        // フレンドボタンの状態を有効に.
        friendButtonEnable_ = true;
        // The friend button is re-enabled on every Setup, so a request sent for an earlier profile
        // does not leave it disabled for the next one.
        getManageGameObject((int)EUiObject.friend_application).GetComponent<UIButton>().isEnabled = friendButtonEnable_;

        //プレイヤーIDから、マイページか、他人のページか判定
        if (playerId_ == GameManager.getPlayerId())
        {
            // Own profile: the screen's player data supplies the latest comment, which is written
            // into profileData_.comment_.
            isMyProfile_ = true;

            // プロフィールのコメントが古い可能性があるので、最新のものに差し替え
            INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
            // Assumes the screen returns SPlayerData; if the cast gives null, this line throws
            // NullReferenceException.
            profileData_.comment_ = playerData.playerRef.comment_;
        }
        else
        {
            //他人のページなので変更ボタンを非表示
            isMyProfile_ = false;
        }

        // キャラユニット初期化
        int leaderIndex = 0;
        // Units beyond the fourth are ignored. For example, six units give charaCount_ 4, and zero
        // units give an empty array and no slots.
        charaCount_ = Math.Min(profileData_.unitList.Count, CHARA_MAX);
        // A fresh array means each new CharaObject starts with a null longPressInput, so the
        // controller branch below runs for every slot.
        charaObject_ = new CharaObject[charaCount_];
        for (int i = 0; i < charaCount_; i++)
        {
            INetReqMypages_getAsyncMypageData.SUnit unit = profileData_.unitList[i];

            // 装備情報格納
            List<INetReqMypages_getAsyncMypageData.SEquip> equipList = new List<INetReqMypages_getAsyncMypageData.SEquip>();
            // Builds the unit's equipment list in slot order by matching each slot's sequence id
            // against the profile's equipment list.
            for (int j = 0; j < unit.equip_max; j++)
            {
                // For example, with equip_max 3 and slot ids 10, 55 and 22, where only 10 and 22
                // are in equipList, the list ends up with two entries, 10 then 22. Ids with no
                // match add nothing.
                long equipSeqId = unit.GetEquipSeqId(j);

                if (profileData_.equipList != null)
                {
                    for (int k = 0; k < profileData_.equipList.Count; k++)
                    {
                        // Null entries in the profile's equipment list are skipped; the break
                        // below keeps only the first match for each slot.
                        if (profileData_.equipList[k] == null) continue;
                        if (profileData_.equipList[k].equip_seq_id == equipSeqId)
                        {
                            equipList.Add(profileData_.equipList[k]);
                            break;
                        }
                    }
                }
            }

            // Slot i uses chara_parent_A + i, so slots 0 to 3 map to A to D, and the texture is
            // looked up under it as chara_texture.
            CharaObject chara = new CharaObject();
            // Parents for unused slots (when fewer than four units) are not touched here.
            chara.parent = getManageGameObject((int)EUiObject.chara_parent_A + i);
            GameObject charaTexture = Utility.findChildObjectPath(chara.parent, "chara_texture");
            chara.texture = charaTexture.GetComponent<UITexture>();
            chara.loadTexture = Utility.getOrAddComponent<UILoadTexture>(charaTexture);
            chara.loadTexture.SetTexture(GameManager.eDownLoadResourceType.UI_CharaFullPng, (int)unit.image_no);
            // Always true for a freshly built CharaObject. The controller is added as a child
            // object on the character texture and calls back this object with CharaLongPress.
            if (chara.longPressInput == null)
            {
                chara.longPressInput = new LongPressInputController();
                // The parameter carries the unit and its matched equipment, with !isMyProfile_ as
                // the last flag, and comes back as args in the CharaLongPress handler.
                chara.longPressInput.SetLongPressCallback(eReceiveMessage.CharaLongPress, screenMyPage.CreateInfoCharacterParam.Create(unit, equipList.ToArray(), false, !isMyProfile_));
                chara.longPressInput.SetLongPressCallbackObject(getObjectId());
                // Passes 20 and 1000 as the controller's button message parameters.
                chara.longPressInput.SetButtonMessageParam(20, 1000);
                addObject(chara.longPressInput, charaTexture);
            }

            // レア設定
            UISprite rareValueSprite = Utility.findChildObjectPath(chara.parent, "rare_value").GetComponent<UISprite>();
            rareValueSprite.spriteName = "icon_rare" + unit.rarity;

            // 属性設定
            UISprite attr = Utility.findChildObjectPath(chara.parent, "element_type").GetComponent<UISprite>();
            // The rarity sprite is built as "icon_rare" plus the rarity number; the attribute
            // picks one of the five ATTR_ICON names.
            attr.spriteName = ATTR_ICON[unit.attribute];

            // リーダータグ
            GameObject readerTag = Utility.findChildObjectPath(chara.parent, "reader_tag");
            // The slot is stored before the leader check; the check only toggles the reader_tag
            // object.
            charaObject_[i] = chara;

            // プロフィールに登録されたキャラはリーダー
            if ((ulong)profileData_.unitList[i].unit_seq_id == profileData_.leader_seqId)
            {
                // leaderIndex stays 0 when no unit matches leader_seqId. If several match, the
                // last one wins. For example, units with seq ids 7, 9, 7 and leader 7 give
                // leaderIndex 2.
                leaderIndex = i;
                readerTag.SetActive(true);
            }
            else
            {
                readerTag.SetActive(false);
            }
        }

        // Both toggle buttons are looked up under button_case_1; button_case_2 is only hidden
        // below.
        unitButton_ = Utility.findChildObjectPath(getManageGameObject((int)EUiObject.button_case_1), "unit_button");
        pairButton_ = Utility.findChildObjectPath(getManageGameObject((int)EUiObject.button_case_1), "pair_button");
        // Without a wallpaper there is no pair character, so both the pair and party toggle
        // buttons stay hidden and SetupPair and setActiveButton leave them alone.
        if (profileData_.wallpaper == null)
        {
            // 表示しない.
            unitButton_.SetActive(false);
            pairButton_.SetActive(false);
        }
        else
        {
            // The pair texture loads the bust-up image named by the wallpaper's image_no.
            UILoadTexture tex = Utility.getOrAddComponent<UILoadTexture>(getManageGameObject((int)EUiObject.pair_texture));
            tex.SetTexture(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, (int)profileData_.wallpaper.image_no);
        }

        // ペアキャラタップ、ユニット長押し部
        setManageObjectVisible((int)EUiObject.unit_long_tap, false);
        // Hidden here so that SetupPair decides pair_bg visibility from the chosen view.
        setManageObjectVisible((int)EUiObject.pair_bg, false);
        setManageObjectVisible((int)EUiObject.button_case_2, false);

        //キャラクターにリーダーを設定
        profileCharacter_ = getManageGameObject((int)EUiObject.character_unit).GetComponent<ProfileCharacter>();
        // The full count is set first; SetupPair(true) at the end of Setup sets it to zero when a
        // wallpaper exists.
        profileCharacter_.charaCount = charaCount_;
        // The leader is the starting target. Rotation stays off until the Wait phase's WaitInit
        // step turns it on for more than one unit.
        profileCharacter_.SetTarget(leaderIndex);
        // Rotation starts disabled. The Wait phase turns it on only when there is more than one
        // unit.
        profileCharacter_.updateRotate = false;

        //コメント
        commentLabel_ = getManageGameObject((int)EUiObject.comment).GetComponent<UILabel>();

        //プレイヤーネーム
        nameLabel_ = getManageGameObject((int)EUiObject.chara_title_text).GetComponent<UILabel>();

        // プレイヤーユーザーUIUD番号ラベル.
        uidLabel_ = getManageGameObject((int)EUiObject.uid_number).GetComponent<UILabel>();

        // 称号ラベル.
        userTitleLabel_ = getManageGameObject((int)EUiObject.degree_name_t).GetComponent<UILabel>();

        // Lvというテキスト
        getManageGameObject((int)EUiObject.Lv_01).GetComponent<UILabel>().text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_LV);

        // プレイヤーのLv
        getManageGameObject((int)EUiObject.Lv_num_01).GetComponent<UILabel>().text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_LV_NUM, profileData_.player_lv);

        // 総合攻撃力というテキスト
        getManageGameObject((int)EUiObject.total_attack_label).GetComponent<UILabel>().text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_TOTAL_ATTACK);

        // 総合攻撃力
        getManageGameObject((int)EUiObject.total_attack_text).GetComponent<UILabel>().text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_TOTAL_ATTACK_NUM, profileData_.total_attack);

        // プレイヤーIDテキスト
        getManageGameObject((int)EUiObject.uid_label).GetComponent<UILabel>().text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_ID);

        // 変更テキスト
        Utility.findChildObjectPath(getManageGameObject((int)EUiObject.change_name), new string[] { "button_bg", "button_label" }).GetComponent<UILabel>().text
            = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_NAME_CHANGE);

        // フレンド申請受付
        Utility.findChildObjectPath(getManageGameObject((int)EUiObject.friend_application), new string[] { "button_bg", "button_label" }).GetComponent<UILabel>().text 
            = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_FRIEND_REQUEST);

        // 記録.
        Utility.findChildObjectPath(getManageGameObject((int)EUiObject.Button_semseki), new string[] { "button_bg", "button_label" }).GetComponent<UILabel>().text =
            GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_RECORD);

        //名前. プロフィールで取得したのを設定.
        SetNickname(profileData_.nickname);

        //コメント.プロフィールで取得
        SetComment(profileData_.comment);

        //ID.おそらく指定したID
        SetPlayerId(playerId_);

        // ユーザ称号.
        if (titleInfo_ != null && titleInfo_.title_id != 0)
        {
            // A title shows only when titleInfo_ exists and title_id is not 0; otherwise the label
            // is cleared. The UpdateUserTitle message applies the same rule.
            userTitleLabel_.text = titleInfo_.title_name;
        }
        else
        {
            userTitleLabel_.text = string.Empty;
        }
        
        //マイページか、他人のページかで、ページの表示ボタンを切り替える
        if (isMyProfile_)
        {
            //自分の場合
            //コメントボタン表示
            setManageObjectVisible((int)EUiObject.Button_comment, true);
            //変更ボタン表示
            setManageObjectVisible((int)EUiObject.change_name, true);
            //フレンド申請ボタン非表示
            setManageObjectVisible((int)EUiObject.friend_application, false);

            // メニュー経由ならデータ記録を出す.
            setManageObjectVisible((int)EUiObject.Button_semseki, (getScreen() is screenMenu));
        }
        else
        {
            // フレンド以外の場合
            //コメントボタン非表示
            setManageObjectVisible((int)EUiObject.Button_comment, false);
            //変更ボタン非表示
            setManageObjectVisible((int)EUiObject.change_name, false);

            // プロフィールのフレンドフラグがONの場合、フレンド申請を表示
            setManageObjectVisible((int)EUiObject.friend_application, profileData_.friend_flag);

            // For another player's profile the friend button is enabled again here. Its visibility
            // follows friend_flag, which a successful request clears.
            friendButtonEnable_ = true;
            getManageGameObject((int)EUiObject.friend_application).GetComponent<UIButton>().isEnabled = friendButtonEnable_;
            
            // 他人には表示しない.
            setManageObjectVisible((int)EUiObject.Button_semseki, false);
        }

        // Fills the footprint message from comment_data. The same call reruns on the
        // ChangeFootprintsTelop message.
        SetupComment();

        // Loads the party background, using BG_ID as the image id.
        Utility.getOrAddComponent<UILoadTexture>(getManageGameObject((int)EUiObject.unit_bg_texture)).SetTexture(GameManager.eDownLoadResourceType.UI_back_profile, BG_ID);
        
        // Starts in the Out phase with step WaitInit. Button input stays ignored until the parent
        // sends Wait.
        phase_ = UIProfile.ViewPhase.Out;
        step_ = eStep.WaitInit;

        // Opens in the pair view. With a wallpaper this shows only one character and the pair
        // background; without one it only hides the toggle buttons.
        SetupPair(true);
    }

    /// <summary>
    /// Has no cleanup of its own; the long-press controllers are only asked to die when Setup
    /// reruns.
    /// </summary>
    public override void release()
    {
    }

    /// <summary>
    /// While character info opened by a long press is showing, polls the screen each frame. A reply
    /// that is not an int, or is 0, means the info view is gone.
    /// </summary>
    public override void update()
    {
        if (isInfoCharacter_)
        {
            object ret = sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter);
            // For example, a null reply fails the int test and counts as closed, just like a reply
            // of 0.
            if (ret is int == false || (int)ret == 0)
            {
                isInfoCharacter_ = false;
                sendMessageParent(objectProfile.eReceiveMessage.SetInputEnable, true);
                
                // キャラ情報に遷移する前に回転をオフにしたので、復帰した際にオンにする狙い.
                if (1 < charaCount_)
                {
                    // Rotation was turned off by the long press, so it is restored here, but only
                    // when more than one unit is displayed.
                    profileCharacter_.updateRotate = true;
                }
                else
                {
                    profileCharacter_.updateRotate = false;
                }
            }
        }
    }

    /// <summary>
    /// メッセージコールバック.
    /// </summary>
    /// <param name="message">メッセージ種類.</param>
    /// <param name="args">引数.</param>
    /// <returns></returns>
    public override object messageCallback(object message, object[] args)
    {
        // Handles three message families in turn: UIProfile messages from the parent, this
        // object's own character messages, and objectProfile messages, which are mostly forwarded
        // to the parent. Anything not returned goes to the base handler.
        if (message is UIProfile.Message)
        {
            switch ((UIProfile.Message) message)
            {
                case UIProfile.Message.UpdatePhase: // フェーズ確定通知.
                {
                    // args[0] arrives boxed as an int and is converted to ViewPhase. The value
                    // UpdatePhase returns (bool, view or null) goes straight back to the sender.
                    return UpdatePhase((UIProfile.ViewPhase)(int)args[0], args);
                }

                case UIProfile.Message.ChangeFootprintsTelop:
                {
                    // Only the footprint widget is rebuilt, from the profile data already held.
                    SetupComment();

                    return null;
                }

                case UIProfile.Message.ChangePlayerId:
                {
                    // A new user ID means a full rebuild, including new character slots and
                    // long-press controllers.
                    Setup();

                    return null;
                }

                case UIProfile.Message.Close:
                {
                    // Acted on later: the Wait step sees close_ on its next poll and reports
                    // View.Close.
                    close_ = true;
					
                    return null;
                }

                default:
                {
                    break;
                }
            }
        }

        // CharaTap carries the unit. CharaLongPress carries the parameter registered on the
        // long-press controller in Setup.
        if (message is eReceiveMessage)
        {
            switch ((eReceiveMessage)message)
            {
                case eReceiveMessage.CharaTap:
                    {
                        // キャラのタップを検出
                        INetReqMypages_getAsyncMypageData.SUnit unit;
                        // Reads the tapped unit from args before looking up its voice entry.
                        Utility.getParams<INetReqMypages_getAsyncMypageData.SUnit>(args, out unit);
                        int voiceNo = -1;
                        // GameManagerのメッセージ群からボイスNo.を取得
                        MessageData.UnitVoiceMaster voiceData = GameManager.getUnitVoiceMaster(unit.unit_id);
                        if (voiceData != null)
                        {
                            // The unit's general voice number is used. Without a master entry
                            // voiceNo stays -1 and nothing plays.
                            voiceNo = voiceData.unit_general;
                        }

                        if (voiceNo >= 0)
                        {
                            PlayVoice(voiceNo);
                        }
                        return null;
                    }

                case eReceiveMessage.CharaLongPress:
                    {
                        // キャラを長押し
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        // Marks character info as open so update can notice when it closes, and
                        // stops rotation meanwhile.
                        isInfoCharacter_ = true;
                        profileCharacter_.updateRotate = false;
                        //objectProfileの入力を無効にしメニューを無効にしないと
                        //先に遷移した時MenuBackで遷移先のアニメーション中にもかかわらずobjectProfileプレートのアニメーションが差戻しになる
                        //リブート先も入力を有効にしているので問題はない.
                        sendMessageParent(objectProfile.eReceiveMessage.SetInputEnable, false);
                        // Passes the long-press args on to the screen, which opens the character
                        // info view.
                        sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, args);
                        return null;
                    }
            }
        }

        // These are relayed to the parent so child objects created here (such as the title
        // selector) can reach the shared profile state through this object.
        if (message is objectProfile.eReceiveMessage)
        {
            switch ((objectProfile.eReceiveMessage)message)
            {
                case objectProfile.eReceiveMessage.GetProfileData:
                    return sendMessageParent(objectProfile.eReceiveMessage.GetProfileData) as INetReqMenus_getProfileData.SResponce;
                case objectProfile.eReceiveMessage.GetUserTitleTimer:
                    return sendMessageParent(objectProfile.eReceiveMessage.GetUserTitleTimer) as profileUserTitleTimer;
                case objectProfile.eReceiveMessage.UpdateUserTitle:
                    {
                        // If the argument check fails, the break leaves the switch and the message
                        // goes to base.messageCallback.
                        if (Utility.typeCheck(args, typeof(INetReqMypages_getSyncMypageData.STitleInfo)) == false)
                        {
                            DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                            // Logs the bad argument. Neither the shared title nor the label is
                            // changed.
                            break;
                        }

                        // シーン間で共通使用している変数を更新する.
                        sendMessageParent(objectProfile.eReceiveMessage.SetTitleInfo, (INetReqMypages_getSyncMypageData.STitleInfo)args[0]);

                        // 現在のページの変数を更新する.
                        titleInfo_ = (INetReqMypages_getSyncMypageData.STitleInfo)args[0];
                        // The shared copy is updated first, then the local field. The label uses
                        // the same rule as Setup: blank when there is no title or title_id is 0.
                        if (titleInfo_ != null && titleInfo_.title_id != 0)
                        {
                            userTitleLabel_.text = titleInfo_.title_name;
                        }
                        else
                        {
                            userTitleLabel_.text = string.Empty;
                        }

                        return null;
                    }
                case objectProfile.eReceiveMessage.GetTitleInfo:
                    // GetTitleInfo and SetTitleInfo are passed through; SetTitleInfo forwards the
                    // whole args array as one argument.
                    return sendMessageParent(objectProfile.eReceiveMessage.GetTitleInfo) as INetReqMypages_getSyncMypageData.STitleInfo;
                case objectProfile.eReceiveMessage.SetTitleInfo:
                    return sendMessageParent(objectProfile.eReceiveMessage.SetTitleInfo, args);
            }
        }
        // Unhandled messages, including a failed UpdateUserTitle, reach the base class.
        return base.messageCallback(message, args);
    }

    /// <summary>
    /// Called by the parent for each phase. InInit and OutInit start animations and return null. In
    /// and Out return false while any ANIM_TABLE animation plays, else true. WaitInit resets the
    /// view and returns null. Wait runs one step of the step machine and returns view_, which tells
    /// the parent where to go next.
    /// </summary>
    private object UpdatePhase(UIProfile.ViewPhase phase, object[] args)
    {
        phase_ = phase;
        switch (phase)
        {
            case UIProfile.ViewPhase.InInit:
                {
                    // Puts the profile help text into the screen's help message; the Out phase
                    // clears it again.
                    sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_HELP));

                    // 表示(オブジェクトが非表示で始まる場合もあるので).
                    setManageObjectVisible((int)EUiObject.chara_title, true);
					setManageObjectVisible((int)EUiObject.UI_32_player_info, true);
					
                    // アニメーション開始
                    foreach (var param in ANIM_TABLE)
                    {
                        // Starts the in animation on both ANIM_TABLE objects, which were made
                        // visible just before.
                        getManageGameObject((int)param.Key).animation.Play(param.Value.inAnim);
                    }
                    // Tells the parent the in animation has started.
                    sendMessageParent(objectProfile.eReceiveMessage.AnimIn);
                    break;
                }

            case UIProfile.ViewPhase.In:
                {
                    foreach (var param in ANIM_TABLE)
                    {
                        // Returns false as soon as either animation is still playing. True only
                        // when both have finished.
                        if (getManageGameObject((int)param.Key).animation.isPlaying)
                        {
                            return false;
                        }
                    }

                    return true;
                }

            case UIProfile.ViewPhase.WaitInit:
                {
                    // Close is the default next scene. The Record button replaces it before
                    // closing.
                    sendMessageParent(objectProfile.eReceiveMessage.SetNextScene, objectProfile.NextScene.Close);
                    step_ = eStep.WaitInit;
					
					view_ = UIProfile.View.Top;
                }

                break;
            case UIProfile.ViewPhase.Wait:
                {
                    // One step runs per Wait poll. Each feature's Init step sets up and moves on,
                    // and its second step polls until done, then goes back to WaitInit.
                    switch (step_)
                    {
                        case eStep.WaitInit:
                            {
                                // 待機状態に復帰した際に回転で出ないように、回転を有効にする.
                                if (1 < charaCount_)
                                {
                                    // Rotation is on only when more than one unit is displayed.
                                    profileCharacter_.updateRotate = true;
                                }
                                else
                                {
                                    profileCharacter_.updateRotate = false;
                                }

                                // トップへ戻る、足跡ボタン等の基本メニュー
                                selectButton_ = UIProfile.ButtonId.None;
                                // selectButton_ has just been reset to None, so a press recorded
                                // before this step is dropped; Wait then acts only on new presses.
                                step_ = eStep.Wait;
                            }
                            break;

                        case eStep.Wait:
                            {
                                // A Close message wins over any pending button choice.
                                if (close_)
                                {
                                    view_ = UIProfile.View.Close;
                                }
                                else
                                {
                                    // A recorded press is handled here on the next poll. Edits and
                                    // the friend request move to their Init step, while TopBack
                                    // and Record end the page through view_.
                                    switch (selectButton_)
                                    {
                                        case UIProfile.ButtonId.TopBack:
                                            // Sets the next scene to Close again before closing,
                                            // because an earlier Record choice may have set it to
                                            // Record.
                                            sendMessageParent(objectProfile.eReceiveMessage.SetNextScene, objectProfile.NextScene.Close);
                                            view_ = UIProfile.View.Close;
                                            break;

                                        case UIProfile.ButtonId.Footprints:
                                            // Footprints only changes view_; the parent handles
                                            // the switch.
                                            view_ = UIProfile.View.Footprints;
                                            break;

                                        case UIProfile.ButtonId.Change:
                                            // For Change, OpenUserTitleList, EditComment and
                                            // Request, selectButton_ keeps its value until
                                            // WaitInit resets it after the feature returns.
                                            step_ = eStep.NameEditInit;
                                            break;

                                        case UIProfile.ButtonId.OpenUserTitleList:
                                            step_ = eStep.UserTitleSelectInit;
                                            break;

                                        case UIProfile.ButtonId.EditComment:
                                            step_ = eStep.CommentEditInit;
                                            break;

                                        case UIProfile.ButtonId.Record:
                                            sendMessageParent(objectProfile.eReceiveMessage.SetNextScene, objectProfile.NextScene.Record);
                                            view_ = UIProfile.View.Close;
                                            break;

                                        case UIProfile.ButtonId.Request:  // フレンド申請
                                            step_ = eStep.FriendRequestInit;
                                            break;
                                    }
                                }
                            }
                            break;

                        #region 称号変更
                        // Opens the title selector. Buttons, parent input and shortcuts are
                        // disabled first, and shortcuts are backed up, so nothing else responds
                        // while the child is open.
                        case eStep.UserTitleSelectInit:
                            {
                                // オート回転のためステップで切り替えるべき
                                profileCharacter_.updateRotate = false;

                                // コンテンツの後始末.
                                setActiveButton(false);

                                // 自信は無効にして、負債に有効依頼し、メニュー側で相互に除外処理してもらう.
                                sendMessageParent(objectProfile.eReceiveMessage.SetInputEnable, false);

                                // ショートカットを退避し、無効にする.
                                sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut);
                                // The backup must come first; UserTitleSelect later calls
                                // RestoreShortcut to bring the saved state back.
                                sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);

                                // 称号変更ページへ遷移し、閉じるまで待つ.
                                childObjectId_ = addObject(new objectProfileUserTitleSelect(isMyProfile_), userTitleObject_);
                                // The selector is created under userTitleObject_ with isMyProfile_
                                // and may change the title through the UpdateUserTitle message
                                // while it is open.
                                step_ = eStep.UserTitleSelect;
                            }
                            break;

                        case eStep.UserTitleSelect:
                            {
                                // Waits while the selector is alive. After that, buttons, parent
                                // input and shortcuts come back, in the reverse order of Init.
                                if (SystemManager.getScreen(getScreenId(), true).isObjectAlive(childObjectId_)) break;

                                // 戻ってきたのでアクティブに戻す.
                                setActiveButton(true);

                                // 自信は入力有効に、負債に有効依頼し、メニュー側で相互に除外処理してもらう.
                                sendMessageParent(objectProfile.eReceiveMessage.SetInputEnable, true);

                                // ショートカット復帰.
                                sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut);

                                // WaitInit turns rotation back on and clears selectButton_.
                                step_ = eStep.WaitInit;
                            }
                            break;
                        #endregion

                        #region 名前編集
                        case eStep.NameEditInit:
                            {
                                // 自信は無効にして、負債に有効依頼し、メニュー側で相互に除外処理してもらう.
                                sendMessageParent(objectProfile.eReceiveMessage.SetInputEnable, false);

                                // オート回転のためステップで切り替えるべき
                                profileCharacter_.updateRotate = false;

                                // The nickname editor is created without a parent object path.
                                // Unlike the title step, setActiveButton(false) is not called
                                // first.
                                childObjectId_ = addObject(new objectMenuEditPlayerName(), string.Empty);
                                step_ = eStep.NameEdit;
                            }
                            break;

                        case eStep.NameEdit:
                            {
                                // After the editor closes, the new nickname is read back from the
                                // screen's player data.
                                if (SystemManager.getScreen(getScreenId(), true).isObjectAlive(childObjectId_)) break;

                                // 入力を受け付けるようにする.
                                setActiveButton(true);

                                // 自信は入力有効に、負債に有効依頼し、メニュー側で相互に除外処理してもらう.
                                sendMessageParent(objectProfile.eReceiveMessage.SetInputEnable, true);

                                // フッター最新化
                                INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
                                // The same nickname is pushed to this label, the screen's
                                // parameter display and the parent.
                                SetNickname(playerData.playerRef.nickname);

                                // 編集単体メニュー.
                                sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterName, playerData.playerRef.nickname);

                                // トップに設定.
                                sendMessageParent(objectProfile.eReceiveMessage.SetNickname, playerData.playerRef.nickname);

                                step_ = eStep.WaitInit;
                            }
                            break;
                        #endregion

                        #region コメントの編集
                        case eStep.CommentEditInit:
                            {
                                // 自信は無効にして、負債に有効依頼し、メニュー側で相互に除外処理してもらう.
                                sendMessageParent(objectProfile.eReceiveMessage.SetInputEnable, false);

                                // オート回転のためステップで切り替えるべき
                                profileCharacter_.updateRotate = false;

                                // Opens the comment editor the same way as the name editor, with
                                // parent input disabled and rotation stopped.
                                childObjectId_ = addObject(new objectMenuEditComment(), string.Empty);
                                step_ = eStep.CommentEdit;
                            }
                            break;

                        case eStep.CommentEdit:
                            {
                                // Once the editor is gone, only parent input is re-enabled and the
                                // comment label refreshed; no buttons are re-enabled here.
                                if (SystemManager.getScreen(getScreenId(), true).isObjectAlive(childObjectId_)) break;

                                // 負債は入力有効に、負債に有効依頼し、メニュー側で相互に除外処理してもらう.
                                sendMessageParent(objectProfile.eReceiveMessage.SetInputEnable, true);

                                // フッター最新化
                                INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
                                // Reads the comment from the screen's player data, so the label
                                // shows what the editor saved.
                                SetComment(playerData.playerRef.comment);

                                step_ = eStep.WaitInit;
                            }
                            break;
                        #endregion

                        #region フレンド申請.
                        case eStep.FriendRequestInit:
                            {
                                // オート回転のためステップで切り替えるべき
                                profileCharacter_.updateRotate = false;

                                // リクエスト発行.
                                netReqRequest_ = new INetReqFriends_sendRequest(playerId_);

                                // インジケータを開始.
                                GameManager.getScreenResident().getIndicator().setDisp(true);

                                // The request object is polled in the FriendRequest step while the
                                // indicator stays on screen.
                                step_ = eStep.FriendRequest;
                            }
                            break;

                        case eStep.FriendRequest:
                            {
                                // Waits until the request ends, then always hides the indicator
                                // before checking the result.
                                if (netReqRequest_.isEnd() == false) break;

                                // インジケータを停止.
                                GameManager.getScreenResident().getIndicator().setDisp(false);

                                // エラーが発生、もしくはキャンセルならそのままマイページへ.
                                if (netReqRequest_.isError() || netReqRequest_.isCanceled())
                                {
                                    // Errors and cancels return quietly without a dialog.
                                    step_ = eStep.WaitInit;
                                }
                                else
                                {
                                    // WaitInit is set before the switch, so any result other than
                                    // OK or NG_FULL also returns without a dialog.
                                    step_ = eStep.WaitInit;
                                    // Maps the server result to a dialog message. Only OK and
                                    // NG_FULL set dialogText_ and move to DialogInit.
                                    switch (netReqRequest_._data.eResult)
                                    {
                                        case INetReqFriends_sendRequest.RESULT.OK:  // 送信できた.
                                            // On success the button is disabled and
                                            // friendButtonEnable_ cleared, so setActiveButton
                                            // keeps it off, and friend_flag is cleared in the
                                            // profile data.
                                            friendButtonEnable_ = false;
                                            getManageGameObject((int)EUiObject.friend_application).GetComponent<UIButton>().isEnabled = friendButtonEnable_;

                                            // プロフィールのフラグを変更する(フレンド申請不可状態にする)
                                            profileData_.friend_flag = false;

                                            // 送信OK.
                                            dialogText_ = GameManager.GetMessage(mypageMessage.ELabels.FRIEND_DEMAND_FINISH);
                                            // Shows the finish message through the common dialog
                                            // steps.
                                            step_ = eStep.DialogInit;
                                            break;

                                        case INetReqFriends_sendRequest.RESULT.NG_FULL: // いっぱい.
                                            // 相手がフレンドいっぱいだった.
                                            dialogText_ = GameManager.GetMessage(mypageMessage.ELabels.FRIEND_ACCEPT_NG_FULL_MINE);
                                            // The NG_FULL result shows the
                                            // FRIEND_ACCEPT_NG_FULL_MINE message.
                                            step_ = eStep.DialogInit;
                                            break;
                                    }
                                }
                            }
                            break;

                        case eStep.DialogInit:
                            {
                                // ダイアログ表示.
                                CommonDialog dialog = new CommonDialog();
                                // The dialog is created as a child object; its mediator is kept to
                                // poll the result and for sendButtonMessage to check close.
                                addObject(dialog, string.Empty);

                                dialogMediator_ = dialog.getMediator();
                                // A small dialog with the text from dialogText_ and a single OK
                                // button.
                                dialogMediator_.setupDialog(CommonDialog.Small,
                                        dialogText_,
                                        false, false, GameManager.GetMessage(mypageMessage.ELabels.OK_BUTTON));

                                // Button 0, the only one, is drawn red.
                                dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);

                                dialogMediator_.setToneDown(true);
                                // Button 0 also answers the back button, so backing out ends the
                                // dialog the same way as pressing OK.
                                dialogMediator_.setBackButton(0);

                                step_ = eStep.Dialog;
                            }
                            break;

                        case eStep.Dialog:
                            {
                                // ダイアログ終了待ち.
                                if (dialogMediator_.resultFix == false) break;

                                // Goes back to WaitInit once the result is fixed. Until the
                                // mediator reports close, sendButtonMessage still ignores presses.
                                step_ = eStep.WaitInit;
                            }
                            break;
                        #endregion
                    }
                }
                // Returned after every step, so the parent sees Top until a button, a step or
                // Close changes view_.
                return view_;

            case UIProfile.ViewPhase.OutInit:
                {
                    // Rotation stops before leaving. The Out phase then waits for both out
                    // animations to finish.
                    profileCharacter_.updateRotate = false;

                    // アニメーション開始
                    foreach (var param in ANIM_TABLE)
                    {
                        getManageGameObject((int)param.Key).animation.Play(param.Value.outAnim);
                    }
                    // Tells the parent the out animation has started.
                    sendMessageParent(objectProfile.eReceiveMessage.AnimOut);
                    break;
                }

            case UIProfile.ViewPhase.Out:
                {
                    foreach (var param in ANIM_TABLE)
                    {
                        // Same check as In: false while either out animation is still playing.
                        if (getManageGameObject((int)param.Key).animation.isPlaying)
                        {
                            return false;
                        }
                    }

					// Hidden only after both out animations finish, so InInit must make them
					// visible again.
					setManageObjectVisible((int)EUiObject.chara_title, false);
					setManageObjectVisible((int)EUiObject.UI_32_player_info, false);

                    // Clears the help text that InInit set.
                    sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, string.Empty);

                    // True tells the parent the page has fully gone out.
                    return true;
                }
        }

        // Returned for InInit, WaitInit, OutInit and any phase this switch does not handle.
        return null;
    }

    /// <summary>
    /// 足あと表示をセットアップ
    /// </summary>
    private void SetupComment()
    {
        // The footprint widget shows only when the profile has comment_data.
        if (profileData_.comment_data == null)
        {
            setManageObjectVisible((int)EUiObject.footprint_button_widget, false);
        }
        else
        {
            setManageObjectVisible((int)EUiObject.footprint_button_widget, true);

            // The text goes into the new_comment label inside the footprint widget.
            UILabel label = getManageGameObject((int)EUiObject.new_comment).GetComponent<UILabel>();

            INetReqHomes_getHomeData.SComment comment = profileData_.comment_data;
            // With foot_print_flag false, or an empty or null message, the "none" text shows
            // instead of the visitor's message.
            if (comment.foot_print_flag == false || string.IsNullOrEmpty(comment.comment_msg))
            {
                label.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_TELOP_NONE);
            }
            else
            {
                // Formats the visitor's nickname and message into PROFILE_TOP_TELOP_FOOTPRINT.
                label.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_TELOP_FOOTPRINT, comment.nickname, comment.comment_msg);
            }
        }
    }

    /// <summary>
    /// ペア情報/ユニット情報表示セットアップ.
    /// </summary>
    /// <param name="pair"></param>
    private void SetupPair(bool pair)
    {
        // Switches between the pair view (pair true) and the party view. Without a wallpaper both
        // toggle buttons stay hidden and profileCharacter_.charaCount is left as Setup set it.
        if (profileData_.wallpaper == null)
        {
            // 表示しない.
            unitButton_.SetActive(false);
            pairButton_.SetActive(false);
        }
        else if (pair)
        {
            // ペアキャラを表示する場合、キャラは一人だけ表示する.
            profileCharacter_.charaCount = 0;

            // ペアキャラ表示.
            unitButton_.SetActive(true);
            // In the pair view the unit button stays visible to switch back, and the pair button
            // hides. For example, with three units charaCount drops from 3 to 0 until Party is
            // pressed.
            pairButton_.SetActive(false);
            // The pair background shows only in the pair view.
            setManageObjectVisible((int)EUiObject.pair_bg, true);
        }
        else
        {
            // パーティキャラを表示する際は、キャラ数を元に戻す.
            profileCharacter_.charaCount = charaCount_;

            // ユニット表示.
            unitButton_.SetActive(false);
            // The party view restores charaCount_ and swaps which toggle button shows.
            pairButton_.SetActive(true);
            setManageObjectVisible((int)EUiObject.pair_bg, false);
        }
    }

    /// <summary>
    /// Turns the page buttons on or off together while a child object is open.
    /// </summary>
    private void setActiveButton(bool flag)
    {
        getManageGameObject((int)EUiObject.button_back).GetComponent<UIButton>().isEnabled = flag;
        getManageGameObject((int)EUiObject.change_name).GetComponent<UIButton>().isEnabled = flag;
        // The friend button needs both the flag and friendButtonEnable_. After a successful
        // request, passing true still leaves it disabled.
        getManageGameObject((int)EUiObject.friend_application).GetComponent<UIButton>().isEnabled = flag && friendButtonEnable_;
        getManageGameObject((int)EUiObject.degree_browse).GetComponent<UIButton>().isEnabled = flag;
        getManageGameObject((int)EUiObject.footprint_button_widget).GetComponent<UIButton>().isEnabled = flag;
        getManageGameObject((int)EUiObject.Button_semseki).GetComponent<UIButton>().isEnabled = flag;
        getManageGameObject((int)EUiObject.Button_comment).GetComponent<UIButton>().isEnabled = flag;

        // The pair and unit buttons exist only when a wallpaper is set; otherwise they are hidden
        // and left alone.
        if (profileData_.wallpaper != null)
        {
            unitButton_.GetComponent<UIButton>().isEnabled = flag;
            pairButton_.GetComponent<UIButton>().isEnabled = flag;
        }
    }

    /// <summary>
    /// ボタンメッセージ.
    /// </summary>
    /// <param name="pParam">ボタンのinput情報.</param>
    /// <returns></returns>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Presses count only in phase Wait at step Wait, so a press made during an edit, request,
        // dialog or animation is ignored and passed to the base class.
        if (phase_ == UIProfile.ViewPhase.Wait && step_ == eStep.Wait)
        {
            // No dialog has been built yet, or the last one has closed.
            if (dialogMediator_ == null || (dialogMediator_ != null && dialogMediator_.close))   // ダイアログ表示ではない.
            {
                // The parent returns a dictionary of input flags. Any bool value false blocks
                // input. Values that are not bool are ignored, and a null dictionary leaves input
                // enabled.
                Dictionary<uint, object> retInputEnable = sendMessageParent(objectProfile.eReceiveMessage.IsInputEnable) as Dictionary<uint, object>;

                bool isEnable = true;
                // For example, a dictionary with the values true, false and "x" blocks input,
                // while one with only true and "x" allows it.
                if (retInputEnable != null)
                {
                    foreach (var item in retInputEnable)
                    {
                        // Only bool values take part in the check.
                        if (item.Value is bool)
                        {
                            if ((bool)item.Value == false)
                            {
                                isEnable = false;
                                break;
                            }
                        }
                    }
                }

                // 入力が無効になっていない場合のみ処理を通す.
                if (isEnable)
                {
                    // ボタンタイプ
                    if (pParam.iId_ == (int)eButtonUniqueId.Profile)                     // よくあるボタンタイプの型.
                    {
                        // Buttons that lead to an edit, a request or Record only record
                        // selectButton_; the Wait step acts on it next poll. Pair, Party and
                        // PairVoice act at once.
                        switch ((UIProfile.ButtonId)(pParam.iLocalId_))
                        {
                            case UIProfile.ButtonId.TopBack:
                                GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                                selectButton_ = UIProfile.ButtonId.TopBack;
                                // TopBack sets view_ to Close right away and also records TopBack,
                                // so the Wait step sets the next scene before closing.
                                view_ = UIProfile.View.Close;
                                return true;

                            case UIProfile.ButtonId.Footprints:
                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                                // Footprints changes view_ directly and records no button.
                                view_ = UIProfile.View.Footprints;
                                return true;

                            case UIProfile.ButtonId.Change:
                                // Recording the choice and playing the sound are all that happen
                                // here; the Wait step opens the editor.
                                selectButton_ = UIProfile.ButtonId.Change;
                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                                return true;

                            case UIProfile.ButtonId.OpenUserTitleList:
                                selectButton_ = UIProfile.ButtonId.OpenUserTitleList;
                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                                return true;

                            case UIProfile.ButtonId.EditComment:
                                selectButton_ = UIProfile.ButtonId.EditComment;
                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                                return true;

                            case UIProfile.ButtonId.Record:
                                selectButton_ = UIProfile.ButtonId.Record;
                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                                return true;

                            case UIProfile.ButtonId.Pair:
                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                                // Pair and Party change only what is displayed; no step or view
                                // changes.
                                SetupPair(true);
                                return true;

                            case UIProfile.ButtonId.Party:
                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                                SetupPair(false);
                                return true;

                            case UIProfile.ButtonId.PairVoice:
                                {
                                    // Plays the pair character's voice only when a wallpaper
                                    // exists and voice_no is not 0.
                                    if (profileData_.wallpaper != null && profileData_.wallpaper.voice_no != 0)
                                    {
                                        PlayVoice(profileData_.wallpaper.voice_no);
                                    }
                                }
                                return true;

                            case UIProfile.ButtonId.Request:    // フレンド申請
                                selectButton_ = UIProfile.ButtonId.Request;
                                // Request plays the cancel sound effect, unlike the other edit
                                // buttons.
                                GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                                return true;
                        }
                    }
                    else if (pParam.iId_ == (int)eButtonUniqueId.System) // システム.
                    {
                        switch ((eButtonSystemLocalId)(pParam.iLocalId_))
                        {
                            // The system back button acts as TopBack, but only records it. Unlike
                            // the page button it sets no view_ and plays no sound.
                            case eButtonSystemLocalId.Back:
                                // While character info from a long press is open, back is not
                                // taken here and goes to the base class.
                                if (isInfoCharacter_ == false)
                                {
                                    selectButton_ = UIProfile.ButtonId.TopBack;
                                    return true;
                                }

                                break;
                        }
                    }
                }
            }
        }
        // Unhandled or blocked presses reach the base class.
        return base.sendButtonMessage(pParam);
    }
}
