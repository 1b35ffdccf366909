/// <summary>
/// Drives the option page of the menu through a step machine that advances once per update. It
/// plays the title-in animation through screen messages, then waits until sendButtonMessage records
/// a selection. It then plays the title out and acts on that selection. The shared state is step_
/// and selectButton_, which the button handler writes and update reads.
/// </summary>
public class objectMenuOption : Base2DObject
{
	/*-------------------------------------------.
	 * 列挙型.
	 *------------------------------------------*/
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
	private screenMenu.eButtonLocalId selectButton_ = screenMenu.eButtonLocalId.None;

	public objectMenuOption()
	{}

	public override void initialize()
	{
		base.initialize();

		MessageManager cMessageManager = SystemManager.getMessageManager();

		setActiveFlag(true);
		// Sets the menu title text from the message table when this object becomes active.
		sendMessageScreen(objectMenu.eReceiveMessage.SetTitleText, cMessageManager.getMessage(EResourceMessage.START_AUTO, 123));

		step_ = eStep.LoadInit;
	}

	public override void _initialize()
	{
		base._initialize();
	}

	public override void update()
	{
		base.update();

		// LoadInit and Load only pass through, so the title-in message is sent on the third
		// update.
		switch (step_) {
		case eStep.LoadInit:
		{
			step_ = eStep.Load;
			break;
		}

		case eStep.Load:
		{
			step_ = eStep.InInit;
			break;
		}

		case eStep.InInit:
		{
			sendMessageScreen(objectMenu.eReceiveMessage.TitleIn);

			step_ = eStep.In;
			break;
		}

		case eStep.In:
		{
			if ((bool) sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
				break;
			step_ = eStep.WaitInit;
			break;
		}

		case eStep.WaitInit:
		{
			step_ = eStep.Wait;
			break;
		}

		case eStep.Wait:
		{
			if (selectButton_ == screenMenu.eButtonLocalId.None)
				break;
			step_ = eStep.OutInit;
			break;
		}

		case eStep.OutInit:
		{
			sendMessageScreen(objectMenu.eReceiveMessage.TitleOut);

			step_ = eStep.Out;
			break;
		}

		case eStep.Out:
		{
			if ((bool) sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
				break;

			step_ = eStep.End;

			// Back switches the menu to the top category and leaves this object in End; any other
			// selection is cleared and the title-in replays.
			switch (selectButton_) {
			case screenMenu.eButtonLocalId.Back:
			{
				sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Top);
				break;
			}

			default:
			{
				selectButton_ = screenMenu.eButtonLocalId.None;
				step_ = eStep.InInit;
				break;
			}
			}

			break;
		}

		case eStep.End:
		{
			break;
		}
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
		return base.dead();
	}

	public override void release()
	{
		setActiveFlag(false);
		base.release();
		return;
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Clicks are taken only in Wait. A Menu Back still goes on to the base handler, while a
		// system Back is consumed here.
		if (step_ == eStep.Wait) {
			switch (pParam.iId_) {
			case (int) eButtonUniqueId.Menu:
			{
				switch ((screenMenu.eButtonLocalId) pParam.iLocalId_) {
				case screenMenu.eButtonLocalId.Back:
				{
					selectButton_ = screenMenu.eButtonLocalId.Back;
					break;
				}
				}

				break;
			}

			case (int) eButtonUniqueId.System:
			{
				switch ((eButtonSystemLocalId) pParam.iLocalId_) {
				case eButtonSystemLocalId.Back:
				{
					selectButton_ = screenMenu.eButtonLocalId.Back;

					return true;
				}
				}

				break;
			}
			}
		}

		return base.sendButtonMessage(pParam);
	}
}
