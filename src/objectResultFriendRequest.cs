/*
 * Runs the friend request step after a quest result. It hides the result frame's main and sub
 * roots, plays the result window outro through objectResult, opens the friend detail for the
 * helper found in the result data, and once that detail reports closed, asks the screen for the
 * next category. release shows the two roots again.
 */
using UnityEngine;

public class objectResultFriendRequest : Base2DObject {

    /// <summary>
    /// Sequence position from 0 to 3. At 4 no case matches and update does nothing more.
    /// </summary>
    int step_;

    GameObject mainroot_ = null;
    GameObject subroot_ = null;

    public objectResultFriendRequest()
    {
    }
    
    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
        base.initialize();
        step_ = 0;
    }
    
    /// <summary>
    /// 後で初期化
    /// </summary>
    public override void _initialize()
    {
        // The roots come from objectResult, so it must already be initialized and able to answer
        // GetManageGameObject. release depends on these fields being set here.
        mainroot_ = sendMessageScreen(objectResult.eReceiveMessage.GetManageGameObject, EUi08Object.Common_Main) as GameObject;
        subroot_ = sendMessageScreen(objectResult.eReceiveMessage.GetManageGameObject, EUi08Object.Common_Sub) as GameObject;

        mainroot_.SetActive(false);
        subroot_.SetActive(false);

        base._initialize();
    }

    public override void update()
    {
        base.update();

        switch (step_)
        {
            case 0:
                {
                    sendMessageScreen(objectResult.eReceiveMessage.PlayAnimWindowOut);
                    step_++;
                }
                break;
            case 1:
                {
                    // The reply is cast directly to bool, so IsPlayAnimWindow must always return a
                    // bool.
                    bool ret = (bool)sendMessageScreen(objectResult.eReceiveMessage.IsPlayAnimWindow);
                    if (ret == true)
                    {
                        break;
                    }
                    step_++;
                }
                break;
            case 2:
                {
                    INetReqBattles_calcQuestResult.CResponce pData = sendMessageScreen(screenResult.eReceiveMessage.GetResultData) as INetReqBattles_calcQuestResult.CResponce;
                    // The helper from the result data is passed as the argument to OpenUnFriend.
                    sendMessageScreen(objectFriendDetail.eReceiveMessage.OpenUnFriend, pData.helper);
                    step_++;
                }
                break;
            case 3:
                {
                    // Stays on this step until the friend detail reports that it is closed.
                    if(Utility.typeConvert<bool>(sendMessageScreen(objectFriendDetail.eReceiveMessage.IsClose), true) == false)
                    {
                        break;
                    }
                    sendMessageScreen(screenResult.eReceiveMessage.NextCategory);
                    step_++;
                }
                break;
        }
    }

    /// <summary>
    /// 描画
    /// </summary>
    public override void prepareDraw()
    {
        base.prepareDraw();
    }
    
    /// <summary>
    /// 描画
    /// </summary>
    public override void prepareProg()
    {
        base.prepareProg();
    }

    /// <summary>
    /// 死亡通知.
    /// </summary>
    /// <returns>yes:破棄可能/no:待ってもらう.</returns>
    public override bool dead()
    {
        return (base.dead());
    }

    /// <summary>
    /// 解放.
    /// </summary>
    public override void release()
    {
        // Makes visible again the roots that _initialize hid.
        mainroot_.SetActive(true);
        subroot_.SetActive(true);

        base.release();
    }
}
