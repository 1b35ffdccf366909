/*
 * Runs a four-step sequence, one step per update. It passes one idle update, waits until the
 * result screen reports its window animation has ended, and opens the friend dialog with the
 * result's friend data. Once that dialog reports closed, it asks the screen to move to the next
 * category. After the fourth step, update does nothing further.
 */
using UnityEngine;

public class objectArenaResultFriendRequest : Base2DObject {

	private int step_;

	public override void initialize()
	{
		base.initialize();

		step_ = 0;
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
		    case 0:
			{
				++step_;
			}
			break;
            case 1:
            {
                if ((bool)sendMessageScreen(objectArenaResult.eReceiveMessage.IsPlayAnimWindow))
				{
					break;
				}

				++step_;
			}
			break;
			case 2:
			{
				INetReqKenkas_calcKenkaResult.SResponce responceData = sendMessageScreen(screenArenaResult.eReceiveMessage.GetResultDataNet) as INetReqKenkas_calcKenkaResult.SResponce;
				sendMessageScreen(objectFriendDetail.eReceiveMessage.OpenUnFriend, responceData.friend);

				++step_;
			}
			break;
			case 3:
			{
				if (!Utility.typeConvert<bool>(sendMessageScreen(objectFriendDetail.eReceiveMessage.IsClose), true))
				{
					return;
				}

				sendMessageScreen(screenArenaResult.eReceiveMessage.NextCategory);

				++step_;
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
		return base.dead();
	}

	public override void release()
	{
		base.release();
	}
}
