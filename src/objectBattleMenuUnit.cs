/*
 * Unit list page of the battle menu: it shows one icon per unit in the save data's drop list.
 * initialize finds the scroll view, or builds one with a soft-clipped panel, then lays the icons
 * out in a five-column grid, loads each unit's rarity texture and adds a drag area sized to the
 * widgets. The icons stay inactive until update reaches WaitInit. Back, from the battle button or
 * the system key, returns to the menu top. release frees every texture loaded here through the
 * resource id container.
 */
using UnityEngine;
using System;

public class objectBattleMenuUnit : Base2DObject {
    /// <summary>
    /// Scrolling and the scroll bar are enabled only when there are more icons than this, four full
    /// rows of five.
    /// </summary>
    private const int ICON_NUM_SCROLL = 20;

    private enum eStep
    {
        LoadInit = 0,
        Load,
        InInit,
        In,
        WaitInit,
        Wait,
        OutInit,
        Out,
        End,
    }
    private eStep step_;
    GameScreen.ButtonLocalId selectButton_;
    private UnitIcon[] unitIcon_;//variables of unit icon
    /// <summary>
    /// Invisible drag target under the scroll root, sized in initialize to the scroll view's widget
    /// rect so drags anywhere over the list scroll it.
    /// </summary>
    private AtariObject atari_;
    private UIScrollView uiScrollView_;
    private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();

    /// <summary>
    /// Grid origin for the first icon; each column adds ICON_OFFSET.x, and each row adds
    /// ICON_OFFSET.y, which is negative, so rows go downward.
    /// </summary>
    private Vector3 ICON_POS_BASE=new Vector3(-219f, 35f);
    private Vector3 ICON_OFFSET = new Vector3(110f, -110f);

    private enum SpriteNameType
    {
        Icon = 0,
        Bg,
        Max,
    }

    private enum EUiIconObject
    {
        Bg = 0,
        Num,
        Name,
        Icon,
        Max,
    }

    /// <summary>
    /// Indexed by the EUiObject values, so the order here must match that enum.
    /// </summary>
    static readonly string[] szUiObjectName =
    {
        "danin_icon",
        "Scroll_View",
        "scroll_bar"
    };

    private enum EUiObject
    {
        Icon = 0,
        ScrollView,
        ScrollBar,
        Max
    }




    private class AtariObject : Base2DObject
    {
        public AtariObject()
        {
        }
        public override void initialize()
        {
            base.initialize();

            Transform oTr = getGameObject().transform;
            Utility.changeLayer(getGameObject(), getRootGameObject().layer);
            oTr.localPosition = Vector3.zero;
            oTr.localScale = Vector3.one;
            oTr.localRotation = Quaternion.identity;

            // Set up with an empty rect; the real area comes later through ChangeSize.
            Utility.setupDragScrollObject(getGameObject(), new Rect());
        }
        public override void _initialize()
        {
            // The object name is set before the base _initialize.
            setUsedGameObjectName("atari", true);

            base._initialize();
        }

        public void ChangeSize(Rect rect)
        {
            Utility.setWidgetRect(getGameObject(), rect);
        }
    }

    public objectBattleMenuUnit()
    {
    }
    public override void initialize()
    {
        base.initialize();

        UIPanel pPanel = null;
        uiScrollView_ = null;
        // If no scroll view child is found, one is built here and uiScrollView_ is taken from it;
        // otherwise it is read from the managed object below.
        if (null == getGameObject(pUsedObject_, szUiObjectName[(int)EUiObject.ScrollView]))
        {
            GameObject oNew = new GameObject(szUiObjectName[(int)EUiObject.ScrollView]);
            oNew.transform.parent = getRootGameObject().transform;
            pPanel = oNew.AddComponent<UIPanel>();
            uiScrollView_=oNew.AddComponent<UIScrollView>();
            oNew.transform.localScale = new Vector3(1, 1, 1);
            oNew.transform.localPosition = Vector3.zero;
            uiScrollView_.gameObject.layer = (int)GameDefine.eLAYER.TOUCH_PANEL;
            pPanel.clipping = UIDrawCall.Clipping.SoftClip;
            pPanel.SetRect(0, -131, 576, 442);
            pPanel.clipOffset = Vector2.zero;
            pPanel.depth = 6;
        }

        setupManageObjects(szUiObjectName);

        setActiveFlag(false);

        if (uiScrollView_ == null)
        {
            uiScrollView_ = getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>();
        }

        GameObject scrollRoot = uiScrollView_.gameObject;

        //create unit icon
        int len = Common.GlobalWork.s_gameSaveData.m_dropData.unitList.Count;
        unitIcon_ = new UnitIcon[len];

        for (var i = 0; i < len; i++)
        {
            // Grid cell from the index, for example i=7 gives column 2 and row 1, so pos =
            // (-219+220, 35-110) = (1, -75).
            var idx = i % 5;
            var line = i / 5;
            var pos = ICON_POS_BASE;
            pos.x += ICON_OFFSET.x * idx;
            pos.y += ICON_OFFSET.y * line;
            var icon = new UnitIcon();
            unitIcon_[i] = icon;
            icon.SetCategory(DataList.eCategory.UnitRarity, false);

            // Each texture's id goes into resourceIdContainer_, so ReleaseResourceAll in release
            // frees all of them together.
            uint rarityResId = resourceIdContainer_.Add(
                        ResourceManager.requestLoad(
                            GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_UnitRarityPng, 
                                Common.GlobalWork.s_gameSaveData.m_dropData.unitList[i]),
                        EResourceDataType.TEXTURE,
                        EResourceLocation.OVER_RIDE, false));
            icon.SetTexture(rarityResId);

            icon.SetUpperText(String.Empty);
            icon.SetUnderText(String.Empty);
            icon.addDepthVal(100);
            icon.SetMark(DataList.eMarkType.None);
            icon.parentObject = scrollRoot;
            // The icon is parented to the scroll root; its position is set after immediate
            // initialization and it stays inactive until WaitInit.
            initializeImmediate(addObject(icon, icon.getRootGameObject()));
            icon.getGameObject().transform.localPosition = pos;
            icon.setActiveFlag(false);
        }

        setManageObjectVisible(false);
        setManageObjectVisible((int)EUiObject.Icon, false);

        // The rect is measured after the icons have been added under the scroll root, then applied
        // to the drag area.
        Rect r = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.ScrollView));
        atari_ = new AtariObject();
        initializeImmediate(addObject(atari_, scrollRoot));

        atari_.ChangeSize(r);

        if (null == uiScrollView_.verticalScrollBar)
        {
            // A scroll bar already assigned to the scroll view is kept; only a missing one is
            // taken from the managed objects.
            uiScrollView_.verticalScrollBar = getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIProgressBar>();
        }
        uiScrollView_.movement = UIScrollView.Movement.Vertical;
        uiScrollView_.dragEffect = UIScrollView.DragEffect.Momentum;
        setManageObjectVisible((int)EUiObject.ScrollView, true);

        uiScrollView_.ResetPosition();

        // For example, 20 units fit without scrolling and the bar is hidden, while 21 units enable
        // both.
        if (ICON_NUM_SCROLL < len)
        {
            uiScrollView_.enabled = true;
            setManageObjectVisible((int)EUiObject.ScrollBar, true);
        }
        else
        {
            uiScrollView_.enabled = false;
            setManageObjectVisible((int)EUiObject.ScrollBar, false);
        }

        selectButton_ = GameScreen.ButtonLocalId.None;
        step_ = eStep.LoadInit;
    }


    public override void _initialize()
    {
        base._initialize();
    }

    public override void update()
    {
        base.update();

        switch (step_)
        {
            case eStep.LoadInit:
                // Activation waits one update after initialize and happens in WaitInit.
                step_ = eStep.WaitInit;
                break;

            case eStep.WaitInit:
                setActiveFlag(true);
                foreach (var icon in unitIcon_)
                {
                    icon.setActiveFlag(true);
                }

                if (uiScrollView_ != null)
                {
                    // Scroll bars are recalculated once the icons are active, so they match the
                    // visible content.
                    uiScrollView_.UpdateScrollbars();
                }
                step_ = eStep.Wait;
                break;

            case eStep.Wait:
                switch (selectButton_)
                {
                    case GameScreen.ButtonLocalId.Back:
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        // Back goes to the menu top page, not to a closed menu.
                        sendMessageScreen(objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] { objectBattleMenu.eCategory.MenuTop });
                        step_ = eStep.End;
                        break;
                    default:
                        break;
                }
                break;
        }
    }
    public override void prepareDraw()
    {
        base.prepareDraw();
    }
    public override void prepareProg()
    {
        base.prepareProg();
    }
    public override bool dead()
    {
        bool bResult;
        {
            bResult = base.dead();
        }
        return bResult;
    }
    public override void release()
    {
        // Textures are released before the object deactivates and the base release runs.
        resourceIdContainer_.ReleaseResourceAll();
        setActiveFlag(false);
        base.release();
    }

    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Battle Back counts only while waiting; other battle button ids fall through.
        if ((step_ == eStep.Wait) && (pParam.iId_ == (int)eButtonUniqueId.Battle))
        {
            switch ((GameScreen.ButtonLocalId)pParam.iLocalId_)
            {
                case GameScreen.ButtonLocalId.Back:
                    selectButton_ = GameScreen.ButtonLocalId.Back;
                    return true;
                default:
                    break;
            }
        }

        // The system Back key is checked for any step, and update acts on it once in Wait.
        if (pParam.iId_ == ((int)eButtonUniqueId.System))
        {
            switch ((eButtonSystemLocalId)pParam.iLocalId_)
            {
                case eButtonSystemLocalId.Back:
                    selectButton_ = GameScreen.ButtonLocalId.Back;
                    return true;
                default:
                    break;
            }
        }


        return base.sendButtonMessage(pParam);
    }
}
