/*
 * Runs after a raid result ends. It fetches the raid home data and then moves the my-page screen
 * to the fitting category. start sets the first step, and update creates the request, polls it
 * until it ends, and then sends one ChangeCategory before settling in Wait, which does nothing. An
 * error or cancel leads to Home. Otherwise the raid event data is stored in the my-page screen and
 * the raid timer is started when that data exists. The screen then goes to Home if there is no
 * event or its raid flag is off, and to the raid menu otherwise.
 */
using UnityEngine;

// レイド終了した画面
public class screenRaidRetire : BaseScreen
{
    /// ステップ.
    public enum eStep
    {
        None = 0,

        NetInit,         // ネット初期化
        Net,             // ネット
        Wait,            // 待機

        _Max,
    };

    /// <summary>
    /// Set only through the ScreenId message, so it must arrive before the Net step sends anything
    /// to the my-page screen.
    /// </summary>
    uint iMyPageScreenId_;

    // 現在のステップ.
    private eStep iStep_;
    private INetReqRaids_getRaidHomeData net_;                  //ネット


    // コンストラクタ
    public screenRaidRetire ()
	{
    }

    public override void start()
    {
        iStep_ = eStep.NetInit;             //ネットから
    }

    public override void update()
    {
        switch (iStep_)
        {
            case eStep.NetInit:
                {
                    // The request is created here and checked on following updates until isEnd
                    // reports true.
                    net_ = new INetReqRaids_getRaidHomeData();            //ネットを作る
                    iStep_ = eStep.Net;
                }
                break;
            case eStep.Net:
                {
                    if (net_.isEnd() == false)
                    {
                        break;
                    }

                    if (net_.isCanceled() || net_.isError())
                    {
                        // In Home the my-page screen shows the network error, and the Wait step
                        // keeps this screen from sending anything further.
                        sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);     //ネットワークエラーの場合は最初に戻ってネットエラー出させる
                        iStep_ = eStep.Wait;
                    }
                    else
                    {
                        //レイドのイベント情報を入れる（ここで入っていないとまずい処理が発動することがある）
                        sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetRaidEvent, net_._data.raid_event_data);       
                        //情報がない場合はホームに戻る(何らかの理由でレイドが終わっている）
                        if (net_._data.raid_event_data != null )
                        {
                            //オートリフレッシュに時間を教える  
                            RaidMenuTimer raidMenuTimer = (RaidMenuTimer)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetRaidMenuTimer);
                            raidMenuTimer.initialize(net_._data.raid_event_data);
                        }
                        // For example, event data present with raid_flag false goes to Home. Data
                        // present with raid_flag true goes to RaidMenu, with 1 passed as the extra
                        // argument.
                        if (net_._data.raid_event_data == null || net_._data.raid_event_data.raid_flag == false)
                        {
                            sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);    
                            iStep_ = eStep.Wait;
                        }
                        else
                        {
                            //フリーの時はレイドメニュー
                            sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.RaidMenu, 1);    //他のユーザーから来たモードで表示
                            iStep_ = eStep.Wait;
                        }
                    }
                }
                break;
            case eStep.Wait:            //ここで何もしないで終了
                break;
        }
        // The base update runs after the step logic on every frame.
        base.update();
    }

    protected override object messageCallback(object message, object[] args)
    {
        if (message is screenMyPage.eReceiveMessage)
        {
            // Any my-page request is forwarded unchanged to the screen whose handle is stored in
            // iMyPageScreenId_.
            return (sendMessage(iMyPageScreenId_, message, args));
        }
        else if (message is screenMyPage.eSendMessage)
        {
            screenMyPage.eSendMessage eMsg = (screenMyPage.eSendMessage)message;
            switch (eMsg)
            {
                case screenMyPage.eSendMessage.ScreenId:
                    {
                        if (Utility.typeCheck(args, typeof(uint)) == false)
                        {
                            DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                        }
                        else
                        {
                            this.iMyPageScreenId_ = (uint)args[0];
                            return (null);
                        }
                    }
                    break;
            }
            return (null);
        }
        return (base.messageCallback(message, args));
    }

}
