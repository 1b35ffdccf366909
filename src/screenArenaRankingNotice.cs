/*
 * Shows a one-button dialog with the player's arena rank, then sends the set arena notice flag
 * request and closes itself. update moves from building the dialog, to waiting for it to close, to
 * starting the request with the indicator shown, to waiting for the request to end. It finishes by
 * turning the home screen's buttons back on and requesting death. The home buttons are off while
 * the dialog is up, and a null notice skips straight to End.
 */
using UnityEngine;

// アリーナランキングダイアログ画面
//------------------------------------
//
public class screenArenaRankingNotice : BaseScreen
{
    private enum eStep
    {
        None = 0,
        CreateDialog,
        WaitDialog,
        NoticeNetStart,
        NoticeNetWait,
        End, 
    }

    /// <summary>
    /// Stays None, doing nothing, until initialize moves it to CreateDialog.
    /// </summary>
    private eStep                       step_ = eStep.None;

    /// <summary>
    /// Mediator of the dialog built in createDialog; WaitDialog polls its close flag.
    /// </summary>
    CommonDialog.Mediator               dialog_ = null;
    private uint                        Dialog_ = 0;

    INetReqHomes_getHomeData.SArenaNotice arenaNotice_ = null;

    /// <summary>
    /// Created in NoticeNetStart and polled every frame in NoticeNetWait until isEnd.
    /// </summary>
    INetReqKenkas__setArenaNoticeFlag m_netReq_ = null;

	// コンストラクタ.
	public screenArenaRankingNotice(INetReqHomes_getHomeData.SArenaNotice arenaNotice)
	{
        arenaNotice_ = arenaNotice;
	}

    // 初期化.
    public override void initialize()
    {
        base.initialize();

        step_ = eStep.CreateDialog;
    }

    private void Setup()
    {
    }

    // 更新.
    public override void update() 
    {
        base.update();
        switch (step_) 
        {
        case eStep.None:
            break;

            // 諸々セットアップして終了
        case eStep.CreateDialog:
            // ダイアログ作成始めます

            if (arenaNotice_ == null)
            {
                step_ = eStep.End;
                break;
            }

            setScreenHomeEnable(false);
            createDialog( arenaNotice_ );
            step_ = eStep.WaitDialog;
            break;

        case eStep.WaitDialog:
            if( true == dialog_.close )
            {
                step_ = eStep.NoticeNetStart;
            }
            break;
        case eStep.NoticeNetStart:
            // The indicator stays shown from the request's creation until it ends.
            GameManager.getScreenResident().getIndicator().setDisp(true);
            m_netReq_ = new INetReqKenkas__setArenaNoticeFlag();
            step_ = eStep.NoticeNetWait;
            break;
        case eStep.NoticeNetWait:
            if( !m_netReq_.isEnd() )
                break;

            GameManager.getScreenResident().getIndicator().setDisp(false);
            step_ = eStep.End;
            break;


            // さよなら
        case eStep.End:
            // まだホーム画面だったら、ボタンイネーブルしてあげる
            if( isAlive() )
            {
                // Runs only while this screen is alive; otherwise End repeats each frame without
                // touching the home buttons.
                setScreenHomeEnable( true );
                requestDead();
            }
            break;
        }
    }

    // 解放.
    public override void release()
    {
        base.release();
    }

	private void setScreenHomeEnable( bool enable ) 
	{
		uint overRaySceneId;
		BaseScreen		work;

		// スクリーンIDをゲット屋
		overRaySceneId = SystemManager.getScreenId<screenHome>();
		// Looks up the home screen by its id; if none comes back, nothing changes.
		work = SystemManager.getScreen(overRaySceneId, true);

		// ホーム画面にコマンド送信だー
		if (null != work )
		{
			if ( enable == true ) 
			{
				work.setButtonEnable();
			}
			else
			{
				work.setButtonDisable();
			}
		}
	}


    // おしらせダイアログ
    private void createDialog( INetReqHomes_getHomeData.SArenaNotice arena) 
    {
        string strMessage = "";

        // The rank is put into the formatted message as a string.
        strMessage = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO,599, new object[]{ arena.rank_notice.ToString () } );

        // ダイアログ初期化
        CommonDialog cd = new CommonDialog();
        dialog_ = cd.getMediator();

        // ダイアログ表示
        this.addObject(cd, string.Empty);

        // 想定されるキーは0 
        string strButton = "";
        strButton = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2 );
        
        // A small dialog with one button labelled from a system message; that button, index 0, is
        // also set as the back button.
        dialog_.setupDialog(CommonDialog.Small, strMessage, false, false, new string[]{ strButton });
        dialog_.setButtonType(0, CommonDialog.ButtonType.ColorRed);

        dialog_.setToneDown(true);

        dialog_.setBackButton( 0 );

    }

}
