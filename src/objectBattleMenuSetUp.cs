/*
 * Shows a settings panel for sound volumes and several display and battle options, driven one
 * frame at a time by the step machine in update, and used either from the battle menu (bGame_
 * true) or from the home menu. initialize binds the UI objects by name, fills every label from the
 * message manager, and loads the locally stored volumes and toggles into the sliders and buttons.
 * update then fetches the cheer type and footprint flag from the server, shows the panel, and in
 * Wait copies the slider values into Common.GlobalWork and the sound manager every frame.
 * sendButtonMessage changes toggles only during Wait; local toggles are written to GlobalWork at
 * once, but cheer and footprint are held in fields and sent to the server on exit, and only if
 * they differ from the fetched values. messageCallback lets the owning screen close or kill the
 * panel, and release saves the option state.
 */
using System;
using UnityEngine;

/// <summary>
/// バトルメニュー設定オブジェクト.
/// </summary>
public class objectBattleMenuSetUp : Base2DObject
{
    /// <summary>
    /// 受け取りメッセージ.
    /// </summary>
    public enum eReceiveMessage
    {
        /// <summary>
        /// Handled in messageCallback by setting both close_ and requestDead_, so Wait leaves
        /// without a button choice and Out sends CloseForce to the battle menu once the out
        /// animation ends.
        /// </summary>
        RequestDead,
    }


    /// <summary>
    /// 終了時に選んだボタンの種類.
    /// </summary>
    enum eSelectButton
    {
        /// <summary>
        /// Reset in initialize; while it stays None and close_ is false, the Wait step keeps the
        /// panel open and does nothing but copy slider values.
        /// </summary>
        None,

        /// <summary>
        /// バトルメニューに戻る.
        /// </summary>
        ReturnBattleMenu,

        /// <summary>
        /// ホームメニューに戻る.
        /// </summary>
        ReturnHomeMenu,
    }


    /// <summary>
    /// UI部品.
    /// </summary>
    enum EUiObject
    {
        /// <summary>
        /// 最上位.
        /// </summary>
        Top,

        /// <summary>
        /// BGMスライダー.
        /// </summary>
        SliderBgm,

        /// <summary>
        /// SEスライダー.
        /// </summary>
        SliderSe,

        /// <summary>
        /// ボイススライダー.
        /// </summary>
        SliderVoice,

        /// <summary>
        /// エフェクトONボタン(アクティブ).
        /// </summary>
        ButtonEffectOnActive,

        /// <summary>
        /// エフェクトONボタン(非アクティブ).
        /// </summary>
        ButtonEffectOnInActive,

        /// <summary>
        /// エフェクトOFFボタン(アクティブ).
        /// </summary>
        ButtonEffectOffActive,

        /// <summary>
        /// エフェクトOFFボタン(非アクティブ).
        /// </summary>
        ButtonEffectOffInActive,

        /// <summary>
        /// アイテムONボタン(アクティブ).
        /// </summary>
        ButtonMaterialOnActive,

        /// <summary>
        /// アイテムONボタン(非アクティブ).
        /// </summary>
        ButtonMaterialOnInActive,

        /// <summary>
        /// アイテムOFFボタン(アクティブ).
        /// </summary>
        ButtonMaterialOffActive,

        /// <summary>
        /// アイテムOFFボタン(非アクティブ).
        /// </summary>
        ButtonMaterialOffInActive,

        /// <summary>
        /// 被り表示ONボタン(アクティブ).
        /// </summary>
        ButtonEdgeOnActive,

        /// <summary>
        /// 被り表示ONボタン(非アクティブ).
        /// </summary>
        ButtonEdgeOnInActive,

        /// <summary>
        /// 被り表示OFFボタン(アクティブ).
        /// </summary>
        ButtonEdgeOffActive,

        /// <summary>
        /// 被り表示OFFボタン(非アクティブ).
        /// </summary>
        ButtonEdgeOffInActive,

        /// <summary>
        /// 応援演出ONボタン(アクティブ).
        /// </summary>
        ButtonCheerOnActive,

        /// <summary>
        /// 応援演出ONボタン(非アクティブ).
        /// </summary>
        ButtonCheerOnNoActive,

        /// <summary>
        /// 応援演出フレンドボタン(アクティブ).
        /// </summary>
        ButtonCheerFriendActive,

        /// <summary>
        /// 応援演出フレンドボタン(非アクティブ).
        /// </summary>
        ButtonCheerFriendNoActive,

        /// <summary>
        /// 応援演出OFFボタン(アクティブ).
        /// </summary>
        ButtonCheerOffActive,

        /// <summary>
        /// 応援演出OFFボタン(非アクティブ).
        /// </summary>
        ButtonCheerOffNoActive,

        /// <summary>
        /// FPS高ボタン(アクティブ).
        /// </summary>
        ButtonFpsHighActive,

        /// <summary>
        /// FPS高ボタン(非アクティブ).
        /// </summary>
        ButtonFpsHighNoActive,

        /// <summary>
        /// FPS低ボタン(アクティブ).
        /// </summary>
        ButtonFpsLowActive,

        /// <summary>
        /// FPS低ボタン(非アクティブ).
        /// </summary>
        ButtonFpsLowNoActive,

        /// <summary>
        /// 足跡ONボタン(アクティブ).
        /// </summary>
        ButtonFootPrintOnActive,

        /// <summary>
        /// 足跡ONボタン(非アクティブ).
        /// </summary>
        ButtonFootPrintOnNoActive,

        /// <summary>
        /// 足跡OFFボタン(アクティブ).
        /// </summary>
        ButtonFootPrintOffActive,

        /// <summary>
        /// 足跡OFFボタン(非アクティブ).
        /// </summary>
        ButtonFootPrintOffNoActive,

        /// <summary>
        /// 合体演出ONボタン(アクティブ).
        /// </summary>
        ButtonCombinationOnActive,

        /// <summary>
        /// 合体演出ONボタン(非アクティブ).
        /// </summary>
        ButtonCombinationOnNoActive,

        /// <summary>
        /// 合体演出OFFボタン(アクティブ).
        /// </summary>
        ButtonCombinationOffActive,

        /// <summary>
        /// 合体演出OFFボタン(非アクティブ).
        /// </summary>
        ButtonCombinationOffNoActive,

        /// <summary>
        /// Every member from here to ScrollView is a text label whose text initialize fills from
        /// the SYSTEM messages; the ON and OFF captions of the combination buttons have no members
        /// and are reached by child path instead.
        /// </summary>
        LabelTop01,
        LabelBgm,
        LabelSe,
        LabelVoice,

        /// <summary>
        /// All three of these labels receive the same message 117.
        /// </summary>
        LabelShouon01,
        LabelShouon02,
        LabelShouon03,

        LabelTop02,
        LabelSetumei,
        LabelEffect,
        LabelItem,
        LabelChara,
        LabelCheer,
        LabelFps,
        LabelFootprint,
        LabelCombination,

        /// <summary>
        /// Each active and inactive pair below is given the same message, so a button's caption
        /// reads the same whichever object of the pair is visible.
        /// </summary>
        ButtonEffectOnActiveText,
        ButtonEffectOnInActiveText,
        ButtonEffectOffActiveText,
        ButtonEffectOffInActiveText,
        ButtonMaterialOnActiveText,
        ButtonMaterialOnInActiveText,
        ButtonMaterialOffActiveText,
        ButtonMaterialOffInActiveText,
        ButtonEdgeOnActiveText,
        ButtonEdgeOnInActiveText,
        ButtonEdgeOffActiveText,
        ButtonEdgeOffInActiveText,
        ButtonCheerOnActiveText,
        ButtonCheerOnNoActiveText,
        ButtonCheerFriendActiveText,
        ButtonCheerFriendNoActiveText,
        ButtonCheerOffActiveText,
        ButtonCheerOffNoActiveText,
        ButtonFpsHighActiveText,
        ButtonFpsHighNoActiveText,
        ButtonFpsLowActiveText,
        ButtonFpsLowNoActiveText,
        ButtonFootprintOnActiveText,
        ButtonFootprintOnNoActiveText,
        ButtonFootprintOffActiveText,
        ButtonFootprintOffNoActiveText,

        /// <summary>
        /// Reset to its start position and scroll in InInit, each time the panel is shown.
        /// </summary>
        ScrollView,

        /// <summary>
        /// Count of managed objects, 77; szUiObjectName holds exactly one name for every member
        /// before Max, and getManageGameObject is called with these members cast to int, so a
        /// member added or moved here must be matched at the same index in that array.
        /// </summary>
        Max,
    };


    /// <summary>
    /// UI要素名.
    /// </summary>
    private static readonly string[] szUiObjectName =
    {
        "UI_00_setup",
        "slider_bgm",
        "slider_se",
        "slider_voice",
        
        "Button_effect_on",
        "Button_effect_on_noactive",
        "Button_effect_off",
        "Button_effect_off_noactive",

        "Button_item_on",
        "Button_item_on_noactive",
        "Button_item_off",
        "Button_item_off_noactive",

        "Button_chara_on",
        "Button_chara_on_noactive",
        "Button_chara_off",
        "Button_chara_off_noactive",

        "Button_cheer_on",
        "Button_cheer_on_noactive",
        "Button_cheer_friend",
        "Button_cheer_friend_noactive",
        "Button_cheer_off",
        "Button_cheer_off_noactive",

        "Button_fps_high",
        "Button_fps_high_noactive",
        "Button_fps_low",
        "Button_fps_off_low",

        "Button_message_on",
        "Button_message_on_noactive",
        "Button_message_off",
        "Button_message_off_noactive",

        "Button_unison_on",
        "Button_unison_on_noactive",
        "Button_unison_off",
        "Button_unison_off_noactive",

        "Label_top_01",
        "Label_BGM",
        "Label_SE",
        "Label_voice",
        
        "shouon_01",
        "shouon_02",
        "shouon_03",
        
        "Label_top_02",
        "Label_setumei",
        "Label_effect",
        "Label_item",
        "Label_chara",
        "Label_cheer",
        "Label_fps",
        "Label_message",
        "Label_unison",
        
        "effect_on_text",
        "effect_on_noactive_text",
        "effect_off_text",
        "effect_off_noactive_text",
        "item_on_text",
        "item_on_noactive_text",
        "item_off_text",
        "item_off_noactive_text",
        "chara_on_text",
        "chara_on_noactive_text",
        "chara_off_text",
        "chara_off_noactive_text",
        
        "cheer_on_text",
        "cheer_on_noactive_text",
        "cheer_friend_text",
        "cheer_friend_noactive_text",
        "cheer_off_text",
        "cheer_off_noactive_text",

        "fps_high_text",
        "fps_high_noactive_text",
        "fps_low_text",
        "fps_off_low_text",

        "message_on_text",
        "message_on_noactive_text",
        "message_off_text",
        "message_off_noactive_text",

        "Scroll View",
    };


    /// <summary>
    /// ステップ.
    /// </summary>
    private enum eStep
    {
        /// <summary>
        /// Initial step set by initialize; the cheer and footprint fetches both finish before the
        /// panel is made active.
        /// </summary>
        NetCheerInit,
        NetCheer,
        NetFootPrintInit,
        NetFootPrint,

        LoadInit,
        Load,

        /// <summary>
        /// InInit activates the panel, In starts the home title animation, and WaitInit holds until
        /// that animation ends.
        /// </summary>
        InInit,
        In,
        WaitInit,
        Wait,

        /// <summary>
        /// Reached only after Wait decides to leave; each pair sends one changed setting and then
        /// waits for its request to end.
        /// </summary>
        NetSetCheerInit,
        NetSetCheer,
        NetSetFootPrintInit,
        NetSetFootPrint,

        /// <summary>
        /// Used twice: Wait sets it as a marker that the panel is leaving, then replaces it with
        /// NetSetCheerInit, and the send steps set it again to really run the exit.
        /// </summary>
        Out,
        
        /// <summary>
        /// Final step; IsClose reports true only here, and update keeps the panel inactive each
        /// frame.
        /// </summary>
        End,
    }


    /// <summary>
    /// ステップ.
    /// </summary>
    private eStep step_;


    /// <summary>
    /// 終了時のイベント.
    /// </summary>
    eSelectButton selectButton_;


    /// <summary>
    /// ゲーム内から呼び出されたかどうか.
    /// </summary>
    bool bGame_;


    /// <summary>
    /// Set by a Close or RequestDead message; in Wait it forces the exit even with no button
    /// chosen, and in Out it skips the category change.
    /// </summary>
    bool close_;


    /// <summary>
    /// When set, Out sends CloseForce after the exit has run.
    /// </summary>
    bool requestDead_;


    /// <summary>
    /// 応援タイプ(初期値).
    /// </summary>
    INetReqRaids_getSupportFlag m_cheerTypeNetGet;

    
    /// <summary>
    /// 応援タイプ(設定値).
    /// </summary>
    INetReqRaids_setSupportFlag m_cheerTypeNetSet;

    
    /// <summary>
    /// 応援タイプ.
    /// </summary>
    int m_cheerType;


    /// <summary>
    /// 可視設定(初期値).
    /// </summary>
    INetReqHomes_getFootPrintFlag m_footPrintFlagNetGet;


    /// <summary>
    /// 可視設定(設定値).
    /// </summary>
    INetReqHomes_setFootPrintFlag m_footPringFlagNetSet;


    /// <summary>
    /// 可視設定.
    /// </summary>
    int m_footPrintFlag;


    //---------------------------------------------------------------------------------

    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public objectBattleMenuSetUp(bool bGame)
    {
        // Decides which screen messages are sent: true skips the home title animation messages and
        // hides the battle progress in initialize.
        bGame_ = bGame;
    }


    /// <summary>
    /// 初期化.
    /// </summary>
    public override void initialize()
    {
        // Runs before setupManageObjects so the base object is set up before the UI objects are
        // bound.
        base.initialize();

        MessageManager msgMng = SystemManager.getMessageManager();
        
        // Binds the objects named in szUiObjectName; every getManageGameObject call after this
        // depends on that binding.
        setupManageObjects(szUiObjectName);
        // Label texts come from numbered SYSTEM messages; each one is set once here and is not
        // touched again.
        getManageGameObject((int)EUiObject.LabelTop01).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 113);
        getManageGameObject((int)EUiObject.LabelBgm).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 114);
        getManageGameObject((int)EUiObject.LabelSe).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 115);
        getManageGameObject((int)EUiObject.LabelVoice).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 116);
        getManageGameObject((int)EUiObject.LabelShouon01).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 117);
        getManageGameObject((int)EUiObject.LabelShouon02).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 117);
        getManageGameObject((int)EUiObject.LabelShouon03).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 117);
        getManageGameObject((int)EUiObject.LabelTop02).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 118);
        getManageGameObject((int)EUiObject.LabelSetumei).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 119);
        getManageGameObject((int)EUiObject.LabelEffect).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 120);
        getManageGameObject((int)EUiObject.LabelItem).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 121);
        getManageGameObject((int)EUiObject.LabelChara).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 122);
        getManageGameObject((int)EUiObject.LabelCheer).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 123);
        getManageGameObject((int)EUiObject.LabelFps).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 124);
        getManageGameObject((int)EUiObject.LabelFootprint).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 125);
        getManageGameObject((int)EUiObject.LabelCombination).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 126);
        getManageGameObject((int)EUiObject.ButtonEffectOnActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 127);
        getManageGameObject((int)EUiObject.ButtonEffectOnInActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 127);
        getManageGameObject((int)EUiObject.ButtonEffectOffActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 128);
        getManageGameObject((int)EUiObject.ButtonEffectOffInActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 128);
        getManageGameObject((int)EUiObject.ButtonMaterialOnActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 129);
        getManageGameObject((int)EUiObject.ButtonMaterialOnInActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 129);
        getManageGameObject((int)EUiObject.ButtonMaterialOffActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 130);
        getManageGameObject((int)EUiObject.ButtonMaterialOffInActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 130);
        getManageGameObject((int)EUiObject.ButtonEdgeOnActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 131);
        getManageGameObject((int)EUiObject.ButtonEdgeOnInActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 131);
        getManageGameObject((int)EUiObject.ButtonEdgeOffActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 132);
        getManageGameObject((int)EUiObject.ButtonEdgeOffInActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 132);
        getManageGameObject((int)EUiObject.ButtonCheerOnActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 133);
        getManageGameObject((int)EUiObject.ButtonCheerOnNoActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 133);
        getManageGameObject((int)EUiObject.ButtonCheerFriendActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 134);
        getManageGameObject((int)EUiObject.ButtonCheerFriendNoActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 134);
        getManageGameObject((int)EUiObject.ButtonCheerOffActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 135);
        getManageGameObject((int)EUiObject.ButtonCheerOffNoActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 135);
        getManageGameObject((int)EUiObject.ButtonFpsHighActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 136);
        getManageGameObject((int)EUiObject.ButtonFpsHighNoActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 136);
        getManageGameObject((int)EUiObject.ButtonFpsLowActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 137);
        getManageGameObject((int)EUiObject.ButtonFpsLowNoActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 137);
        getManageGameObject((int)EUiObject.ButtonFootprintOnActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 138);
        getManageGameObject((int)EUiObject.ButtonFootprintOnNoActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 138);
        getManageGameObject((int)EUiObject.ButtonFootprintOffActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 139);
        getManageGameObject((int)EUiObject.ButtonFootprintOffNoActiveText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 139);
        // The combination buttons have no text members in EUiObject, so their caption labels are
        // found by walking two child names under each button object.
        Utility.findChildObjectPath(getManageGameObject((int)EUiObject.ButtonCombinationOnActive), new string[] { "message_on", "message_on_text" }).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 140); // ON
        Utility.findChildObjectPath(getManageGameObject((int)EUiObject.ButtonCombinationOnNoActive), new string[] { "message_on_noactive", "message_on_noactive_text" }).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 140); // ON
        Utility.findChildObjectPath(getManageGameObject((int)EUiObject.ButtonCombinationOffActive), new string[] { "message_off", "message_off_text" }).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 141); // OFF
        Utility.findChildObjectPath(getManageGameObject((int)EUiObject.ButtonCombinationOffNoActive), new string[] { "message_off_noactive", "message_off_noactive_text" }).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.SYSTEM, 141 ); // OFF

        // 設定値の初期化.
        getManageGameObject((int)EUiObject.SliderBgm).GetComponent<UISlider>().value = (Common.GlobalWork.GetBgmVoluePercent()) / 100.0f;
        // Stored volumes are whole percentages and UISlider takes 0 to 1, so a stored 75 gives a
        // slider value of 0.75.
        getManageGameObject((int)EUiObject.SliderSe).GetComponent<UISlider>().value = (Common.GlobalWork.GetSeVoluePercent()) / 100.0f;
        getManageGameObject((int)EUiObject.SliderVoice).GetComponent<UISlider>().value = (Common.GlobalWork.GetVoiceVoluePercent()) / 100.0f;
        // Each setter gets the value it is about to write, so its changed-value check fails and no
        // sound plays at open; the edge and FPS setters still reapply the shader LOD, frame rate
        // and vSync.
        setEffectButton(Common.GlobalWork.GetBattleEffectFlag());
        setMaterialButton(Common.GlobalWork.GetBattleDropFlag());
        setEdgeButton(Common.GlobalWork.GetBattleEdgeFlag());
        // Cheer and footprint are not set here; their buttons are set only after the server values
        // arrive in update.
        setCombinationButton(Common.GlobalWork.GetBattleCombinationEffectFlag());
        setFpsButton(Common.GlobalWork.GetFpsTypeFlag());

        if (true == bGame_)
        {
            // Inside a battle, tells the battle menu to change its progress display with the
            // arguments false and true.
            sendMessageScreen(objectBattleMenu.eReceiveMessage.SetVisibleProgress, new object[] { false, true });
        }

        // 終了時のイベント設定.
        selectButton_ = eSelectButton.None;
        // Only the SE and voice sliders get a drag-finished callback; the BGM slider has none.
        getManageGameObject((int)EUiObject.SliderSe).GetComponent<UISlider>().onDragFinished = OnDragFinishedSe;
        getManageGameObject((int)EUiObject.SliderVoice).GetComponent<UISlider>().onDragFinished = OnDragFinishedVoice;
        
        // ﾍﾟｰｼﾞﾀｲﾄﾙ設定.
        sendMessageScreen(objectMenu.eReceiveMessage.SetTitleText, new object[1] {msgMng.getMessage(EResourceMessage.START_AUTO, 553)});
        
        // ﾍﾙﾌﾟ設定.
        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[1] { msgMng.getMessage(EResourceMessage.START_AUTO, 596) });

        // Both flags start cleared each time the panel is initialized, so a close from an earlier
        // use does not carry over.
        close_ = false;
        requestDead_ = false;

        // The panel stays inactive until both server fetches have ended.
        step_ = eStep.NetCheerInit;
    }


    /// <summary>
    /// 初期化.
    /// </summary>
    public override void _initialize()
    {
        base._initialize();
    }


    /// <summary>
    /// 更新.
    /// </summary>
    public override void update()
    {
        // The base update runs every frame before the step machine.
        base.update();

        switch(step_)
        {
        case eStep.NetCheerInit:
            // The indicator is shown once here and stays up through both fetches, including
            // retries, until the footprint request ends.
            GameManager.getScreenResident().getIndicator().setDisp(true);
            // Creating the request object starts the fetch; the next step polls it with isEnd each
            // frame.
            m_cheerTypeNetGet = new INetReqRaids_getSupportFlag();
            step_ = eStep.NetCheer;
            break;
        case eStep.NetCheer:
            if (true == m_cheerTypeNetGet.isEnd())
            {
                if ((true == m_cheerTypeNetGet.isError()) || (true == m_cheerTypeNetGet.isCanceled()))
                {
                    // On error or cancel a fresh request is built next frame, so the fetch repeats
                    // until one succeeds and the panel is not shown until then.
                    step_ = eStep.NetCheerInit;
                }
                else
                {
                    // A successful request with no data leaves the cheer type at 0.
                    m_cheerType = 0;
                    if (null != m_cheerTypeNetGet._data)
                    {
                        m_cheerType = m_cheerTypeNetGet._data.support_flag;
                    }

                    // m_cheerType already equals the value passed, so setCheerButton only updates
                    // the buttons and plays no sound.
                    setCheerButton(m_cheerType);
                    step_ = eStep.NetFootPrintInit;
                }
            }
            break;

        case eStep.NetFootPrintInit:
            // Starts the second fetch right after the cheer result is applied.
            m_footPrintFlagNetGet = new INetReqHomes_getFootPrintFlag();
            step_ = eStep.NetFootPrint;
            break;
        case eStep.NetFootPrint:
            if (true == m_footPrintFlagNetGet.isEnd())
            {
                // The indicator is hidden as soon as this request ends, whatever its result.
                GameManager.getScreenResident().getIndicator().setDisp(false);
                if ((true == m_footPrintFlagNetGet.isError()) || (true == m_footPrintFlagNetGet.isCanceled()))
                {
                    step_ = eStep.NetFootPrintInit;
                }
                else
                {
                    // As with cheer, no data means flag 0, and setFootPrintButton then changes
                    // only the buttons because the field already matches.
                    m_footPrintFlag = 0;
                    if (null != m_footPrintFlagNetGet._data)
                    {
                        m_footPrintFlag = m_footPrintFlagNetGet._data.foot_print_flag;
                    }

                    setFootPrintButton(m_footPrintFlag);
                    step_ = eStep.NetFootPrintInit;
                }

                step_ = eStep.InInit;
            }

            break;

        case eStep.InInit:
            // Makes the panel visible; it stays inactive through both fetches.
            setActiveFlag(true);
            // Puts the settings list back at its start so the panel always opens scrolled to the
            // top.
            getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().ResetPosition();
            getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().ResetScroll();
            step_ = eStep.In;
            break;
        case eStep.In:
            // Only the home menu has a title bar to animate in, so a battle use skips the message.
            if (false == bGame_)
            {
                sendMessageScreen(objectMenu.eReceiveMessage.TitleIn);
            }

            step_ = eStep.WaitInit;
            break;

        case eStep.WaitInit:
            if (false == bGame_)
            {
                //　ホームのUIアニメが終わったら、アップデート開始.
                if ((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
                {
                    break;
                }
            }            

            // From here, buttons are accepted; sendButtonMessage checks for this step.
            step_ = eStep.Wait;
            break;

        case eStep.Wait:
            //-------------------------
            // 設定値を反映させる.
            Common.GlobalWork.SetBgmVoluePercent((int)(getManageGameObject((int)EUiObject.SliderBgm).GetComponent<UISlider>().value * 100));
            // Slider values go back to percentages by truncation, so 0.756 becomes 75; this runs
            // every frame, so a drag changes the volume at once.
            Common.GlobalWork.SetSeVoluePercent((int)(getManageGameObject((int)EUiObject.SliderSe).GetComponent<UISlider>().value * 100));
            Common.GlobalWork.SetVoiceVoluePercent((int)(getManageGameObject((int)EUiObject.SliderVoice).GetComponent<UISlider>().value * 100));

            // The sound manager is checked for null before the master volumes are set from the
            // same slider values.
            if ( null != SystemManager.getSoundManager() )
            {
                SystemManager.getSoundManager().SetMasterVolumeBgm(getManageGameObject((int)EUiObject.SliderBgm).GetComponent<UISlider>().value);
                SystemManager.getSoundManager().SetMasterVolumeSe(getManageGameObject((int)EUiObject.SliderSe).GetComponent<UISlider>().value);
                SystemManager.getSoundManager().SetMasterVolumeVoice(getManageGameObject((int)EUiObject.SliderVoice).GetComponent<UISlider>().value);
            }
            //-------------------------

            if (false == close_)
            {
                // With None, neither case matches and step_ stays at Wait, so the panel remains
                // open.
                switch (selectButton_)
                {
                // Battle back: cancel sound and the out animation; the category change waits for
                // Out.
                case eSelectButton.ReturnBattleMenu:
                    GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                    getManageGameObject((int)EUiObject.Top).animation.Play("UI_setup_window_out");
                    step_ = eStep.Out;
                    break;
                case eSelectButton.ReturnHomeMenu:
                    // Home back: the home title also animates out, but only outside a battle.
                    if (false == bGame_)
                    {
                        sendMessageScreen(objectMenu.eReceiveMessage.TitleOut);
                    }

                    GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                    getManageGameObject((int)EUiObject.Top).animation.Play("UI_setup_window_out");
                    step_ = eStep.Out;
                    break;
                }
            }
            else
            {
                // A close request plays the out animation and sends TitleOut without checking
                // bGame_ or selectButton_.
                getManageGameObject((int)EUiObject.Top).animation.Play("UI_setup_window_out");
                sendMessageScreen(objectMenu.eReceiveMessage.TitleOut);
                step_ = eStep.Out;
            }

            // Any branch that left has set Out; the step is moved to the server send steps first,
            // so the out animation plays while the changed values are sent, and the Set fields are
            // cleared so Out can tell whether this exit sent anything.
            if (eStep.Out == step_)
            {
                m_cheerTypeNetSet = null;
                m_footPringFlagNetSet = null;
                step_ = eStep.NetSetCheerInit;
            }

            break;
        case eStep.NetSetCheerInit:
            // A request is made only if the fetch returned data and the value changed; for example
            // a fetched 0 with Friend pressed gives m_cheerType 1 and a request for 1, while
            // pressing On again sends nothing.
            if ((null != m_cheerTypeNetGet._data) && (m_cheerType != m_cheerTypeNetGet._data.support_flag))
            {
                // 変更.
                m_cheerTypeNetSet = new INetReqRaids_setSupportFlag(m_cheerType);
            }

            if (null != m_cheerTypeNetSet)
            {
                // The indicator is shown only when a request was created, and stays up until Out
                // hides it.
                GameManager.getScreenResident().getIndicator().setDisp(true);
                step_ = eStep.NetSetCheer;
            }
            else
            {
                step_ = eStep.NetSetFootPrintInit;
            }
            break;
        case eStep.NetSetCheer:
            // Moves on to the footprint check once the request reports that it has ended.
            if (true == m_cheerTypeNetSet.isEnd())
            {
                step_ = eStep.NetSetFootPrintInit;
            }
            break;

        case eStep.NetSetFootPrintInit:
            // Same rule as cheer: sent only when the fetch returned data and the chosen flag
            // differs from the fetched one.
            if ((null != m_footPrintFlagNetGet._data) && (m_footPrintFlag!= m_footPrintFlagNetGet._data.foot_print_flag))
            {
                // 変更.
                m_footPringFlagNetSet = new INetReqHomes_setFootPrintFlag(m_footPrintFlag);
            }

            if (null != m_footPringFlagNetSet)
            {
                // If the cheer request already showed the indicator it is not shown again; Out
                // hides it once for both.
                if (null == m_cheerTypeNetSet)
                {
                    GameManager.getScreenResident().getIndicator().setDisp(true);
                }
                step_ = eStep.NetSetFootPrint;
            }
            else
            {
                // With nothing to send, the step goes straight to Out.
                step_ = eStep.Out;
            }
            break;
        case eStep.NetSetFootPrint:
            // Waits for the footprint request to end before the exit runs.
            if (true == m_footPringFlagNetSet.isEnd())
            {
                step_ = eStep.Out;
            }
            break;

        case eStep.Out:
            // The exit waits for the out animation, which started in Wait and may still be playing
            // after the sends.
            if (true == getManageGameObject((int)EUiObject.Top).animation.isPlaying)
            {
                break;
            }

            // Hides the indicator only when a send step showed it during this exit.
            if ((null != m_cheerTypeNetSet) || (null != m_footPringFlagNetSet))
            {
                GameManager.getScreenResident().getIndicator().setDisp(false);
            }

            if (false == close_)
            {
                // After a close request nothing here runs; the owner that sent the close handles
                // what follows.
                switch (selectButton_)
                {
                case eSelectButton.ReturnBattleMenu:
                    // Returns the battle menu to its top category.
                    sendMessageScreen(objectBattleMenu.eReceiveMessage.ChangeCategory, new object[1] { objectBattleMenu.eCategory.MenuTop });
                    break;
                case eSelectButton.ReturnHomeMenu:
                    if (false == bGame_)
                    {
                        // Returning here leaves step_ at Out, so this check repeats each frame
                        // until the home title animation ends before the category changes.
                        if ((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
                        {
                            return;
                        }

                        sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, new object[1] { screenMenu.eCategory.Top });
                    }
                    else
                    {
                        // Inside a battle the same top category is requested without waiting for a
                        // title animation.
                        sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, new object[1] { screenMenu.eCategory.Top });
                    }
                    break;
                }
            }

            if (true == requestDead_)
            {
                // Sent after any category change, asking the battle menu to close with no
                // category.
                sendMessageScreen(objectBattleMenu.eReceiveMessage.CloseForce, new object[1] { objectBattleMenu.eCategory.None });
            }
            
            // Nothing more runs for this panel after this; IsClose now reports true.
            step_ = eStep.End;
            break;
        case eStep.End:
            // Keeps the panel inactive on every frame while it remains in End.
            setActiveFlag(false);
            break;
        }
    }


    /// <summary>
    /// 描画準備.
    /// </summary>
    public override void prepareDraw()
    {
        base.prepareDraw();
    }


    /// <summary>
    /// 進行反映.
    /// </summary>
    public override void prepareProg()
    {
        base.prepareProg();
    }


    /// <summary>
    /// 削除取得.
    /// </summary>
    public override bool dead()
    {
        return base.dead();
    }


    /// <summary>
    /// 解放.
    /// </summary>
    public override void release()
    {
        // Saves the option state first, so the volumes and toggles already written to GlobalWork
        // are persisted when the panel is released.
        Common.GlobalSave.SaveOptionState();
        setActiveFlag(false);
        base.release();
    }


    /// <summary>
    /// ボタンメッセージ送信.
    /// </summary>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Input is handled only in Wait; in every other step, including the fetches and the exit,
        // it goes straight to the base class.
        if (step_ == eStep.Wait)
        {
            // Battle buttons: Back sets a choice that Wait acts on in the same or next frame, and
            // the toggles apply at once.
            if (pParam.iId_ == (int)eButtonUniqueId.Battle)
            {
                switch((GameScreen.ButtonLocalId)pParam.iLocalId_)
                {
                case GameScreen.ButtonLocalId.Back:
                    selectButton_ = eSelectButton.ReturnBattleMenu;
                    break;


                case GameScreen.ButtonLocalId.EffectOn:
                    setEffectButton(true);
                    break;
                case GameScreen.ButtonLocalId.EffectOff:
                    setEffectButton(false);
                    break;


                case GameScreen.ButtonLocalId.MaterialOn:
                    setMaterialButton(true);
                    break;
                case GameScreen.ButtonLocalId.MaterialOff:
                    setMaterialButton(false);
                    break;


                case GameScreen.ButtonLocalId.EdgeOn:
                    setEdgeButton(true);
                    break;
                case GameScreen.ButtonLocalId.EdgeOff:
                    setEdgeButton(false);
                    break;


                // Cheer type is 0 for On, 1 for Friend and 2 for Off, matching the cases in
                // setCheerButton.
                case GameScreen.ButtonLocalId.CheerOn:
                    setCheerButton(0);
                    break;
                case GameScreen.ButtonLocalId.CheerFriend:
                    setCheerButton(1);
                    break;
                case GameScreen.ButtonLocalId.CheerOff:
                    setCheerButton(2);
                    break;


                case GameScreen.ButtonLocalId.FpsHigh:
                    setFpsButton(true);
                    break;
                case GameScreen.ButtonLocalId.FpsLow:
                    setFpsButton(false);
                    break;


                // Footprint flag is 0 for On and 1 for Off, the reverse of the bool order used by
                // the other toggles.
                case GameScreen.ButtonLocalId.FootPrintOn:
                    setFootPrintButton(0);
                    break;
                case GameScreen.ButtonLocalId.FootPrintOff:
                    setFootPrintButton(1);
                    break;


                case GameScreen.ButtonLocalId.CombiEffectOn:
                    setCombinationButton(true);
                    break;
                case GameScreen.ButtonLocalId.CombiEffectOff:
                    setCombinationButton(false);
                    break;
                }
            }
            // SideMenuから呼ばれた場合.
            else if (pParam.iId_ == (int)eButtonUniqueId.Menu)
            {
                // The side menu's Back asks for a return to the home top category.
                switch ((screenMenu.eButtonLocalId)pParam.iLocalId_)
                {
                    case screenMenu.eButtonLocalId.Back:
                        selectButton_ = eSelectButton.ReturnHomeMenu;
                        break;
                }
            }
            else if (pParam.iId_ == (int)eButtonUniqueId.System)
            {
                // The system back key picks the return that matches where the panel was opened.
                switch ((eButtonSystemLocalId)pParam.iLocalId_)
                {
                    case eButtonSystemLocalId.Back:
                        if (true == bGame_)
                        {
                            selectButton_ = eSelectButton.ReturnBattleMenu;
                        }
                        else
                        {
                            selectButton_ = eSelectButton.ReturnHomeMenu;
                        }
                        // Only this path returns true itself; every other handled button still
                        // falls through to the base class.
                        return true;
                }
            }
        }

        // Also reached after the cases above are handled, so the base class sees every button.
        return base.sendButtonMessage(pParam);
    }


    /// <summary>
    /// 受け取ったメッセージを処理する.
    /// </summary>
    public override System.Object messageCallback(System.Object message, System.Object[] args)
    {
        // SideMenuから呼ばれた場合.
        if (message is screenMenu.eSendMessage)
        {
            // Side menu messages are checked first; an unmatched value falls through to the
            // eReceiveMessage check and then to the base class.
            switch ((screenMenu.eSendMessage)message)
            {
            case screenMenu.eSendMessage.Close:
                // Wait sees close_ on its next run and starts the exit.
                close_ = true;
                return null;
            case screenMenu.eSendMessage.IsClose:
                // Returns a boxed bool so the side menu can poll until the exit has finished.
                return step_ == eStep.End;
            }
        }

        // 受け取りメッセージ処理.
        if (message is eReceiveMessage)
        {
            switch ((eReceiveMessage)message)
            {
            case eReceiveMessage.RequestDead:
                close_ = true;
                requestDead_ = true;
                return null;
            }
        }

        // Messages not handled here go to the base class.
        return base.messageCallback(message, args);
    }


    /// <summary>
    /// エフェクトボタン設定.
    /// </summary>
    /// <param name="flag"></param>
    private void setEffectButton(bool flag)
    {
        // The four objects form one toggle: with flag true the active ON and inactive OFF objects
        // are shown and the other two hidden, and false does the reverse.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonEffectOnActive), flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonEffectOnInActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonEffectOffActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonEffectOffInActive), flag);

        // The sound plays only when the value actually changes, so the call from initialize, which
        // passes the stored value, is silent.
        if (Common.GlobalWork.GetBattleEffectFlag() != flag)
        {
            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
        }

        // The new value is stored in GlobalWork at once; it is saved to storage later in release.
        if (flag == true)
        {
            Common.GlobalWork.SetBattleEffectFlag();
        }
        else
        {
            Common.GlobalWork.ResetBattleEffectFlag();
        }
    }


    /// <summary>
    /// マテリアルボタン設定.
    /// </summary>
    private void setMaterialButton(bool flag)
    {
        // Same four-object layout as the effect toggle, for the drop flag.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonMaterialOnActive), flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonMaterialOnInActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonMaterialOffActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonMaterialOffInActive), flag);

        // The sound plays only when the drop flag changes.
        if (Common.GlobalWork.GetBattleDropFlag() != flag)
        {
            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
        }

        if (flag == true)
        {
            Common.GlobalWork.SetBattleDropFlag();
        }
        else
        {
            Common.GlobalWork.ResetBattleDropFlag();
        }
    }


    /// <summary>
    /// エッジボタン設定.
    /// </summary>
    private void setEdgeButton(bool flag)
    {
        // Same four-object layout, for the edge flag.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonEdgeOnActive), flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonEdgeOnInActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonEdgeOffActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonEdgeOffInActive), flag);

        // The sound plays only when the edge flag changes.
        if (Common.GlobalWork.GetBattleEdgeFlag() != flag)
        {
            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
        }

        if (flag == true)
        {
            Common.GlobalWork.SetBattleEdgeFlag();
            // int.MaxValue lets shaders use all their LOD levels; the off branch sets a cap of
            // 250, which excludes shader subshaders above that LOD for every material.
            Shader.globalMaximumLOD = int.MaxValue;
        }
        else
        {
            Common.GlobalWork.ResetBattleEdgeFlag();
            Shader.globalMaximumLOD = 250;
        }
    }


    /// <summary>
    /// 応援演出ボタン設定.
    /// </summary>
    private void setCheerButton(int type)
    {
        // Three buttons with active and inactive objects: exactly one active object is shown, and
        // for each other button its inactive object is shown.
        switch(type)
        {
        // Any value other than 1 or 2 is shown as On, yet m_cheerType below still takes the raw
        // value; for example type 5 shows On and stores 5.
        default:
        case 0:
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOnActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOnNoActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerFriendActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerFriendNoActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOffActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOffNoActive), true);
            break;
        case 1:
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOnActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOnNoActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerFriendActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerFriendNoActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOffActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOffNoActive), true);
            break;
        case 2:
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOnActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOnNoActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerFriendActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerFriendNoActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOffActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCheerOffNoActive), false);
            break;
        }

        // m_cheerType holds the value sent on exit; the sound plays and the value is stored only
        // when it changes.
        if (m_cheerType != type)
        {
            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
            m_cheerType = type;
        }
    }


    /// <summary>
    /// FPSボタン設定.
    /// </summary>
    private void setFpsButton(bool flag)
    {
        // Same four-object layout as the other bool toggles, with true for high.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFpsHighActive), flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFpsHighNoActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFpsLowActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFpsLowNoActive), flag);

        // The sound plays only when the FPS type changes.
        if (Common.GlobalWork.GetFpsTypeFlag() != flag)
        {
            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
        }

        if (true == flag)
        {
            // High stores type 1 and runs at 60 frames with vSync on every vertical blank; low
            // stores type 2 and runs at 30 with vSync on every second blank.
            Common.GlobalWork.SetFpsType(1);
            Application.targetFrameRate = 60;
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            Common.GlobalWork.SetFpsType(2);
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 2;
        }
    }


    /// <summary>
    /// 足跡表示ボタン設定.
    /// </summary>
    /// <param name="flag"></param>
    private void setFootPrintButton(int flag)
    {
        // Two buttons, each with an active and an inactive object.
        switch (flag)
        {
        // Any flag other than 1 is shown as On, while m_footPrintFlag below still stores the raw
        // value.
        default:
        case 0:
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFootPrintOnActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFootPrintOnNoActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFootPrintOffActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFootPrintOffNoActive), true);
            break;
        case 1:
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFootPrintOnActive), false);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFootPrintOnNoActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFootPrintOffActive), true);
            Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonFootPrintOffNoActive), false);
            break;
        }

        // The sound plays and the value is stored only when it changes; the stored value is
        // compared with the fetched one on exit.
        if (m_footPrintFlag != flag)
        {
            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
            m_footPrintFlag = flag;
        }
    }


    /// <summary>
    /// コンビネーションボタン設定.
    /// </summary>
    /// <param name="flag"></param>
    private void setCombinationButton(bool flag)
    {
        // Same four-object layout as the other bool toggles, for the combination flag.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCombinationOnActive), flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCombinationOnNoActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCombinationOffActive), !flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.ButtonCombinationOffNoActive), flag);

        // The sound plays only when the combination flag changes.
        if (Common.GlobalWork.GetBattleCombinationEffectFlag() != flag)
        {
            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
        }

        if (flag == true)
        {
            Common.GlobalWork.SetBattleCombinationEffectFlag();
        }
        else
        {
            Common.GlobalWork.ResetBattleCombinationEffectFlag();
        }
    }


    /// <summary>
    /// スライダーをドラッグ終了.
    /// </summary>
    private void OnDragFinishedSe()
    {
        // Plays a sample sound after the SE slider is released; by then Wait has already set the
        // SE master volume from the slider.
        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
    }
    
    
    /// <summary>
    /// スライダーをドラッグ終了.
    /// </summary>
    private void OnDragFinishedVoice()
    {
        // Plays a sample voice after the voice slider is released, at the voice volume Wait set
        // from the slider.
        SystemManager.getSoundManager().PlayVoice(GameManager.eVoiceType.Voice_Home_016);
    }
}
