/*
 * Runs the pub screen, which shows category objects under the UI_13_boar_hat scene. The
 * constructor picks the first category and step, start builds the shared UI root and the first
 * object, and update runs updateMain until the step stops changing. In Idle the screen swaps
 * objects when iNextCategory_, set by ChangeCategory or BackCategory messages, differs from
 * iCurrentCategory_, except while an event screen started for Top is alive. Assistant and
 * Strengthening open as sub objects over the kept top object. On exit, end sends Close to each
 * live object and endwait holds until they report closed.
 */
using UnityEngine;


/// <summary>
/// 酒場の画面.
/// </summary>
public class screenPub : BaseScreen
{

    /// <summary>
    /// カテゴリ一覧.
    /// </summary>
    public enum eCategory
    {
        /// <summary>
        /// The category chosen picks the object class and its EUi13Object anchor in createCategory.
        /// Max, or any value without a case there, creates nothing.
        /// </summary>
        Top = 0,				// トップ.
        Assistant,				// アシスタント.
        Strengthening,			// 強化.
        Cock,					// コック
        Craftsman,				// 職人
        EquipList,              // 装備 一覧
        EquipMake,              // 装備 作成
        EquipSynthesis,         // 装備 強化
        EquipSell,              // 装備 売却
        EquipEvolution,         // 装備 進化
        ItemList,               // 持ち物 一覧
        ItemMake,               // 持ち物 作成
        ItemFormation,          // 持ち物 配置
		ItemSell,               // 持ち物 売却
        Max,
    }

    /// <summary>
    /// 動作ステップ.
    /// </summary>
    public enum eStep
    {
        /// <summary>
        /// Start occurs only when the screen opens at Top, so the pub event check runs once before
        /// Ready.
        /// </summary>
        None = 0,
        Start,
        Ready,
        Idle,

        _Max,
    }

    /// <summary>
    /// スクリーンMesssage.
    /// </summary>
    public enum eReceiveMessage
    {
        /// <summary>
        /// Handled in messageCallback. ChangeCategory takes one eCategory argument, while IsEvent
        /// and GetTopStartType answer with boxed ints 1 or 0.
        /// </summary>
        ChangeCategory,
        BackCategory,
        SetAssistant,
        IsEvent,
		ForceMainRootVisible,
		ForceSubRootVisible,
        GetTopStartType,
    }

    public enum eSendMessage
    {
        /// <summary>
        /// Sent to category objects. Close asks an object to close, an IsClose reply is read as a
        /// bool, and NetUpdate goes to the first Top object created after start.
        /// </summary>
        Close = 0,
        IsClose,
        NetUpdate,
    }

    /// <summary>
    /// 鍛冶と錬金の一覧を開く際、一つ前の画面に戻るボタンから
    /// 戻ったどうかを判定
    /// </summary>
    private bool isCallItemFormation_;

    public screenPub(eCategory category)
    {
        // Opening directly at ItemFormation marks the screen. ItemFormation is told it was called
        // this way, the background request is skipped, and BackCategory closes the whole screen.
        if (category == eCategory.ItemFormation)
        {
            isCallItemFormation_ = true;
        }
        DebugLog.Print("Construct MyPage Pub", DebugLog.Category.ALL);
        iNextCategory_ = category;
        iCurrentCategory_ = iNextCategory_;

        // Top starts at Start so the event check runs; any other category goes straight to Ready.
        // No object is built here; start creates the first one.
        if (category == eCategory.Top) iStep_ = eStep.Start;
        else iStep_ = eStep.Ready;
    }

    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        return base.sendButtonMessage( pParam );

    }

    private void createCategory()
    {
        // Only Assistant and Strengthening are stored in subObjectId_ and flagged as sub objects.
        // Every other category replaces objectId_.
        BaseObject baseObject = null;

        switch (iNextCategory_)
        {
            case eCategory.Top:
                baseObject = new objectPubTop();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.Top));
                isSubObject_ = false;
                break;

            case eCategory.Assistant:
                baseObject = new objectPubAssistant();
                subObjectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.Assistant));
                isSubObject_ = true;
                break;

            case eCategory.Strengthening:
                baseObject = new objectPubStrengthening();
                subObjectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.Strengthening));
                isSubObject_ = true;
                break;

            case eCategory.Cock:
                baseObject = new objectPubCock();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.Cock));
                break;

            case eCategory.Craftsman:
                baseObject = new objectPubCraftman();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.Craftsman));
                break;

            case eCategory.EquipList:
                baseObject = new objectPubEquipmentSummary();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.EquipList));
                break;

            case eCategory.EquipMake:
                baseObject = new objectPubEquipmentMakeSelect();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.EquipMake));
                break;

            case eCategory.EquipSynthesis:
                baseObject = new objectPubEquipCompose();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.EquipSynthesis));
                break;

            case eCategory.EquipSell:
                baseObject = new objectPubEquipCell();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.EquipSell));
                break;

            case eCategory.EquipEvolution:
                baseObject = new objectPubEquipmentEvolutionList();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.EquipEvolution));
                break;

            case eCategory.ItemList:
                baseObject = new objectPubItemSummary();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.ItemList));
                break;

            case eCategory.ItemMake:
                baseObject = new objectPubItemMakeSelect();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.ItemMake));
                break;

            case eCategory.ItemFormation:
                baseObject = new objectPubItemFormation(isCallItemFormation_);
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.ItemFormation));
                break;

            case eCategory.ItemSell:
                baseObject = new objectPubItemCell();
                objectId_ = addObject(baseObject, ui13Object_.getManageGameObject((int)EUi13Object.ItemSell));
				break;

            default:
                break;
        }
        // When no case matched, baseObject stays null: nothing is initialized and the earlier ids
        // stay unchanged.
        if (baseObject != null)
        {
            if (isSubObject_ == false)
            {
                initializeImmediate(objectId_);

                if (false == isCallItemFormation_)
                {
                    sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, Color.white, 0.5f);
                }

                // netUpdate_ is true from start until the first Top object built as a main object
                // receives NetUpdate, so later returns to Top do not send it.
                if ((iNextCategory_ == eCategory.Top) && netUpdate_)
                {
                    netUpdate_ = false;
                    sendMessageObject(objectId_, eSendMessage.NetUpdate);
                }
            }
            else
            {
                initializeImmediate(subObjectId_);

                if (false == isCallItemFormation_)
                {
                    sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, Color.white, 0.5f);
                }
            }
        }

    }

    /// <summary>
    /// Runs before createCategory, with iNextCategory_ already set to the new category. Going from
    /// Top to Assistant returns early, so the top object stays under the new sub object. Going from
    /// Assistant back to Top finds isSubObject_ true, so both objects are killed and Top is
    /// rebuilt.
    /// </summary>
    private void releaseCategory()
    {
		// アシスタントはオブジェクトは残したい
		if (iNextCategory_ == eCategory.Assistant) return;
		// 力アップも残したい
		if (iNextCategory_ == eCategory.Strengthening) return;

        if (isSubObject_ == false)
        {
            sendObjectDead(objectId_);
            ui13Object_.setManageObjectVisible(false);
        }
        else
        {
            sendObjectDead(subObjectId_);
            sendObjectDead(objectId_);
        }
        // A network error callback still registered here is logged as a warning, then released in
        // any case before the next object is built.
        if (NetBaseObject.isReleasedErrorCallback() == false)
        {
            Debug.LogWarning("warning : Network error callback is not release!!");
        }
        NetBaseObject.releaseErrorCallBack();
    }

    /// <summary>
    /// Only Top starts the event. Its screen id stays in iScriptScreenId_, which also holds back
    /// category changes in Idle until that screen is gone. Shortcuts are backed up and disabled
    /// here and restored in Idle.
    /// </summary>
    private void startEvent()
    {
        if (iCurrentCategory_ == eCategory.Top)
        {
            EventParam param = new EventParam("check_pub", eventFlags_, pigData_.pigBase);

            BaseScreen screen = new screenEvent(param);
            iScriptScreenId_ = SystemManager.addScreen(ref screen, "Event");

            sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.BackupShortcut, 0);
            sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetShortcutDisable, 0);

        }
    }

    public override void update()
    {
        eStep oldStep;
        // Repeats updateMain while it changes the step, so Start, Ready and Idle can all run in
        // one frame. It stops once a pass leaves the step unchanged or the screen is dead, and
        // base.update runs once per pass.
        do
        {
            oldStep = iStep_;
            updateMain();
        } while (!isDead() && oldStep != iStep_);
    }

    public void updateMain()
    {
        switch (iStep_)
        {
            case eStep.Start:
				startEvent();
                iStep_ = eStep.Ready;
                break;

            case eStep.Ready:
                // Ready makes the current category match the requested one, so Idle sees no
                // difference until a new ChangeCategory or BackCategory arrives.
                iCurrentCategory_ = iNextCategory_;
                iStep_ = eStep.Idle;
                break;

            case eStep.Idle:
                // While an event screen is recorded, category requests wait. Once it is gone or
                // dead, the id is cleared, shortcuts are restored, and a running tutorial is set
                // to the Pub category and moved on one step.
                if (iScriptScreenId_ != 0)
                {
                    if (!SystemManager.isScreenAlive(iScriptScreenId_) || SystemManager.getScreen(iScriptScreenId_).isDead())
                    {
                        iScriptScreenId_ = 0;

                        sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.RestoreShortcut, 0);

                        // チュートリアル用.
                        if (GameManager.getScreenTutorialId() != 0)
                        {
                            screenTutorial screen = GameManager.getScreenTutorial();
                            if (screen != null)
                            {
                                screen.SetCategory(screenTutorial.eCategory.Pub);
                                screen.AddStep();
                            }
                        }

                    }
                }
                else
                {
                    if (iNextCategory_ != iCurrentCategory_)
                    {
                        // The old object is released before the new one is created. Ready then
                        // makes the new category current on the next pass of the update loop.
                        releaseCategory();
                        createCategory();
                        iStep_ = eStep.Ready;
                    }
                }
                break;
        }

        base.update();
    }

    public override bool readywait()
    {
        // Returns false at once, so this screen does not wait in its ready phase.
        return false;
    }

    public override void start()
    {
        base.start();

        // ui13Object_ must exist before createCategory, which places every category object under
        // one of its managed objects.
        ui13Object_ = new Base2DObject();

        uint id = addObject(ui13Object_, "UI_13_boar_hat");
        initializeImmediate(id);

        // The EUi13Object indices used in createCategory look up the names registered here, which
        // are then hidden as a group until a category shows them.
        ui13Object_.setupManageObjects(DefineUi.szUi13ObjectName);
        ui13Object_.setManageObjectVisible(false);

        netUpdate_ = true;

        createCategory();

		// 3dModel系
        GameObject obj = ResourceManager.getLoadedGameObject("MyPage3dRoot");
        // The pub camera and model replace the character camera and model while this screen is
        // open; end turns all four off.
        object3dCharacterCamera = Utility.getGameObject(obj, "CharacterCamera");
        object3dCharacterModel = Utility.getGameObject(obj, "Character");
        object3dPubCamera = Utility.getGameObject(obj, "pubCamera");					// 酒場.
        object3dPubModel = Utility.getGameObject(obj, "pubCharacter");					// 酒場.
        Utility.setActiveFlagGameObject(object3dCharacterCamera, false);
        Utility.setActiveFlagGameObject(object3dCharacterModel, false);
        Utility.setActiveFlagGameObject(object3dPubCamera, true);
        Utility.setActiveFlagGameObject(object3dPubModel, true);
    }

    public override bool loadwait()
    {
        // These objects are deactivated on every loadwait call, even before the scene reports
        // loaded. GameObject.Find only finds active objects, so ones already hidden are skipped.
        string[] objectName = new string[] {
            "UI_13_boar_hat_back",
            "UI_13_boar_hat_top",
            "UI_13_boar_hat_fade",
            "UI_13_boar_hat_entrust",
            "UI_13_boar_hat_strength",
            "UI_13_lv_up_font",
        };

        foreach (string message in objectName)
        {
            GameObject obj = GameObject.Find(message);
            if (obj != null) obj.SetActive(false);
        }

        // Returning true keeps the screen waiting. It waits until the scene is loaded, and also
        // while the my page screen answers OldScreeAlive with 1.
        if (!isLoadedScene("UI_13_boar_hat", "UI_13_Root")) return true;

        // マイページアセットの有無(仲間合成)
        object obj2 = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive);
		if (obj2 != null)
		{
			// The reply is unboxed as int, so it must be a boxed int. A null reply does not hold
			// the wait.
			int ret2 = (int)obj2;
			if (ret2 == 1) return true;
		}

        SystemManager.SetSceneScreenSize(new string[] { "UI_13_Root/UI_13_main_Root/Camera/Anchor" });
        SystemManager.SetSceneScreenSize(new string[] { "UI_13_Root/UI_13_sub_Root/Camera/Anchor" });

        return base.loadwait();
    }

    public override void load()
    {
        requestLoadScene("UI_13_boar_hat", "UI_13_Root", true);

        base.load();
    }

    public override void end()
    {
        // subObjectId_ is zero when no sub object has been made since initialize, which skips this
        // Close.
        if (subObjectId_ != 0 && isObjectAlive(subObjectId_))
        {
            sendMessageObject(subObjectId_, eSendMessage.Close);
        }

        if (isObjectAlive(objectId_))
        {
            sendMessageObject(objectId_, eSendMessage.Close);
        }

        // 非表示へ.
        Utility.setActiveFlagGameObject(object3dCharacterCamera, false);
        Utility.setActiveFlagGameObject(object3dCharacterModel, false);
        Utility.setActiveFlagGameObject(object3dPubCamera, false);
        Utility.setActiveFlagGameObject(object3dPubModel, false);
    }

    public override bool endwait()
    {

        // Returns true to keep waiting while either live object answers IsClose with false; a
        // reply that is not a bool does not hold the wait. The main object is not asked when
        // GameManager's return-title skip flag is set.
        if (subObjectId_ != 0 && isObjectAlive(subObjectId_))
        {
            object obj = sendMessageObject(subObjectId_, eSendMessage.IsClose);
            if ((obj is bool) && (!(bool)obj))
            {
                return true;
            }
        }

        if (isObjectAlive(objectId_) && !GameManager.getReturnTitleSkipEndFlag())
        {
            object obj = sendMessageObject(objectId_, eSendMessage.IsClose);
            if ((obj is bool) && (!(bool)obj))
            {
                return true;
            }
        }
        if (NetBaseObject.isReleasedErrorCallback() == false)
        {
            Debug.LogWarning("warning : Network error callback is not release!!");
        }
        NetBaseObject.releaseErrorCallBack();

        return false;

    }

    public override void initialize()
    {
        // These are unboxed with casts, so this needs iMyPageScreenId_ to be set already, through
        // ScreenId, before initialize.
        eventFlags_ = (INetReqEventScripts_setEventFlags.SEventScriptFlags)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetEventFlags);
        pigData_ = (INetReqBases_powerUp.SBase)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPigData);

        // Zero means no sub object exists; end and endwait test for it before sending messages.
        subObjectId_ = 0;
    }

    public override void release()
    {
        // An event screen still tracked when this screen is released is asked to be deleted.
        if (iScriptScreenId_ != 0)
        {
            SystemManager.requestDelScreen(iScriptScreenId_);
        }
        DebugLog.Print("Release MyPage Pub", DebugLog.Category.ALL);
    }

    protected override object messageCallback(object message, object[] args)
    {
        // Messages are routed by their enum type. My page requests are forwarded to the my page
        // screen, dialog messages go to the main object, and unit icon messages go to the sub
        // object when one is shown. Pub requests are handled here, and anything else gets null.
        if (message is screenMyPage.eReceiveMessage)
        {
            return sendMessage(iMyPageScreenId_, message, args);
        }

        if (message is screenMyPage.eSendMessage)
        {
            screenMyPage.eSendMessage msg = (screenMyPage.eSendMessage)message;
            switch (msg)
            {
                // ScreenId takes a single uint argument. A wrong argument is logged and the id
                // left unchanged; either way this case lets the call go on to end with null.
                case screenMyPage.eSendMessage.ScreenId:
                    {
                        if (Utility.typeCheck(args, typeof(uint)) == false)
                        {
                            DebugLog.PrintError("argument error");
                            break;
                        }
                        iMyPageScreenId_ = (uint)args[0];
                    }
                    break;
            }
        }

        if (message is objectUnitSpaceDialog.eSendMessage)
        {
            return sendMessageObject(objectId_, message, args);
        }

        if (message is objectItemSpaceDialog.eSendMessage)
        {
            return sendMessageObject(objectId_, message, args);
        }

        if (message is objectEquipSpaceDialog.eSendMessage)
        {
            return sendMessageObject(objectId_, message, args);
        }

        if (message is UnitIcon.eMessage)
        {
            if (isSubObject_)
            {
                return sendMessageObject(subObjectId_, message, args);
            }
            else
            {
                return sendMessageObject(objectId_, message, args);
            }
        }

        if (message is screenPub.eReceiveMessage)
        {
            switch ((int)message)
            {
                case (int)screenPub.eReceiveMessage.ChangeCategory:
                    // A wrong argument is logged and the current target kept. A valid one only
                    // records the target; Idle does the swap.
                    if (Utility.typeCheck(args, typeof(screenPub.eCategory)) == false)
                    {
                        DebugLog.PrintError("argument error");
                        break;
                    }
                    iNextCategory_ = (screenPub.eCategory)args[0];
                    break;
                case (int)screenPub.eReceiveMessage.BackCategory:
                    // When the screen was opened at ItemFormation, going back ends the screen
                    // through requestDead, though iNextCategory_ is still set to Top.
                    if (isCallItemFormation_)
                    {
                        requestDead();
                    }

                    iNextCategory_ = screenPub.eCategory.Top;
                    break;
                case (int)screenPub.eReceiveMessage.IsEvent:
                    // Answers 1 while an event screen started by startEvent is recorded, otherwise
                    // 0.
                    if (iScriptScreenId_ != 0) return 1;
                    return 0;

                case (int)screenPub.eReceiveMessage.ForceMainRootVisible:
                    ui13Object_.setActiveFlag("UI_13_main_Root", true);
                    break;
				
                case (int)screenPub.eReceiveMessage.ForceSubRootVisible:
                    ui13Object_.setActiveFlag("UI_13_sub_Root", true);
                    break;

				case (int)screenPub.eReceiveMessage.GetTopStartType:
					// Answers 1 while Assistant or Strengthening is the current category.
					if (iCurrentCategory_ == eCategory.Assistant || iCurrentCategory_ == eCategory.Strengthening) return 1;
					return 0;

            }
        }

        return null;
    }

    /// <summary>
    /// Idle swaps objects whenever these two differ; Ready makes them equal again.
    /// </summary>
    private eCategory iCurrentCategory_;
    private eCategory iNextCategory_;

    private eStep iStep_;

    private uint iMyPageScreenId_;

    private Base2DObject ui13Object_ = null;

    /// <summary>
    /// objectId_ holds the main category object; subObjectId_ holds the Assistant or Strengthening
    /// overlay.
    /// </summary>
    private uint objectId_;
    private uint subObjectId_;

    private int selectAssistantIndex_;

    /// <summary>
    /// True from start until NetUpdate has been sent to a Top object.
    /// </summary>
    private bool netUpdate_;

    /// <summary>
    /// Decides which ids releaseCategory kills and where UnitIcon messages go.
    /// </summary>
    private bool isSubObject_;

    /// <summary>
    /// Both are read from the my page screen in initialize, and both are passed to the Top event in
    /// startEvent.
    /// </summary>
    private INetReqEventScripts_setEventFlags.SEventScriptFlags eventFlags_;
    private INetReqBases_powerUp.SBase pigData_;

    /// <summary>
    /// Nonzero while an event screen is tracked; Idle clears it when that screen ends.
    /// </summary>
    private uint iScriptScreenId_ = 0;

    // 3dModel系.
    private GameObject object3dCharacterModel;
    private GameObject object3dCharacterCamera;
    private GameObject object3dPubModel;
    private GameObject object3dPubCamera;
}
