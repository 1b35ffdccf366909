/*
 * Top page of the in-battle menu, driven by a frame-based step machine. initialize asks the screen
 * to show its progress, back and close parts, and update then moves from LoadInit straight to
 * Wait. While in Wait, sendButtonMessage only records which button was pressed. The next update
 * plays a sound, sends the screen either Close or ChangeCategory with the chosen sub-page, and
 * moves to End, where nothing more is done.
 */
using UnityEngine;

public class objectBattleMenuTop : Base2DObject {
    /// <summary>
    /// Of these steps, update only enters LoadInit, Wait and End.
    /// </summary>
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
    /// <summary>
    /// Written by sendButtonMessage and read by update in Wait, so a press takes effect on the next
    /// update.
    /// </summary>
    GameScreen.ButtonLocalId selectButton_;
	public objectBattleMenuTop()
	{
	}
	public override void initialize( )
	{
		base.initialize();
		setActiveFlag(true);

        // Both flags are passed as the message's object array, and the screen reads them in order.
        sendMessageScreen(objectBattleMenu.eReceiveMessage.SetVisibleProgress, new object[] { true, true });
        sendMessageScreen(objectBattleMenu.eReceiveMessage.SetVisibleBack, new object[] { true });
        sendMessageScreen(objectBattleMenu.eReceiveMessage.SetVisibleClose, new object[] { true });
        selectButton_ = GameScreen.ButtonLocalId.None;
        // Reset on every initialize, so a press left over from an earlier open is not replayed.
        step_ = eStep.LoadInit;
	}
	public override void _initialize( )
	{
		base._initialize();
	}
	public override void update( )
	{
		base.update();
		switch(step_)
        {
            case eStep.LoadInit:
                // No load or fade-in phase: the first update makes the page accept input.
                step_ = eStep.Wait;
                break;

            case eStep.WaitInit:
                break;

            case eStep.Wait:
                // Each branch ends in End, so one press is handled once and later presses are
                // ignored.
                switch (selectButton_)
                {
                    case GameScreen.ButtonLocalId.Back:
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        // Back closes the whole menu with category None, while every other button
                        // switches the menu to a sub-page.
                        sendMessageScreen(objectBattleMenu.eReceiveMessage.Close, new object[] { objectBattleMenu.eCategory.None });
                        step_ = eStep.End;
                        break;
                    case GameScreen.ButtonLocalId.Setting:
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        sendMessageScreen(objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] { objectBattleMenu.eCategory.Setup });
                        step_ = eStep.End;
                        break;
                    case GameScreen.ButtonLocalId.BattleHelp:
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        sendMessageScreen(objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] { objectBattleMenu.eCategory.BattleHelp });
                        step_ = eStep.End;
                        break;
                    case GameScreen.ButtonLocalId.Unit:
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        sendMessageScreen(objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] { objectBattleMenu.eCategory.Unit });
                        step_ = eStep.End;
                        break;
                    case GameScreen.ButtonLocalId.Material:
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        sendMessageScreen(objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] { objectBattleMenu.eCategory.Material });
                        step_ = eStep.End;
                        break;

                    case GameScreen.ButtonLocalId.GiveUp:
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        sendMessageScreen(objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] { objectBattleMenu.eCategory.GiveUp });
                        step_ = eStep.End;
                        break;
                    default:
                        break;
                }
                break;
            case eStep.End:
                break;
        }
    }
	public override void prepareDraw( )
	{
		base.prepareDraw();
	}
	public override void prepareProg( )
	{
		base.prepareProg();
	}
	public override bool dead( )
	{
		// Adds nothing to the base result.
		bool bResult;
		{
			bResult = base.dead();
		}
		return bResult;
	}
	public override void release( )
	{
        // Deactivated before the base release.
        setActiveFlag(false);
		base.release();
	}

    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Battle buttons count only while waiting; a local id not listed falls through to the base
        // handler.
        if ((step_ == eStep.Wait) && (pParam.iId_ == (int)eButtonUniqueId.Battle))
        {
            switch ((GameScreen.ButtonLocalId)pParam.iLocalId_)
            {
                case GameScreen.ButtonLocalId.Back:
                    selectButton_ = GameScreen.ButtonLocalId.Back;
                    return true;
                case GameScreen.ButtonLocalId.Unit:
                    selectButton_ = GameScreen.ButtonLocalId.Unit;
                    return true;
                case GameScreen.ButtonLocalId.Material:
                    selectButton_ = GameScreen.ButtonLocalId.Material;
                    return true;
                case GameScreen.ButtonLocalId.Setting:
                    selectButton_ = GameScreen.ButtonLocalId.Setting;
                    return true;
                case GameScreen.ButtonLocalId.BattleHelp:
                    selectButton_ = GameScreen.ButtonLocalId.BattleHelp;
                    return true;
                case GameScreen.ButtonLocalId.GiveUp:
                    selectButton_=GameScreen.ButtonLocalId.GiveUp;
                    return true;
                default:
                    break;
            }
        }
        else if (pParam.iId_ == ((int)eButtonUniqueId.System))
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

        // Anything not handled here goes to the base class, and its result is returned.
        return base.sendButtonMessage(pParam);
    }
}
