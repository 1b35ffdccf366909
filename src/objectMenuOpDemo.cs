/*
 * Drives the opening-demo menu entry as a small state machine: it animates the shared title header
 * in, waits for the back button, animates the header out and then asks the screen for the Top
 * category. Initialization sets the header to message 147 and starts at LoadInit, which, like
 * Load, passes straight through. sendButtonMessage accepts Back only in Wait, and update acts on
 * it on a later frame.
 */
using UnityEngine;

/// <summary>
/// メニュー用オープニングデモ.
/// </summary>
public class objectMenuOpDemo : Base2DObject
{
    //ステップ
    private enum eStep
    {
        /// <summary>
        /// Each step sets the next; LoadInit and Load do no work of their own, so InInit runs on
        /// the third update call after initialize.
        /// </summary>
        LoadInit = 0,
        Load,
        InInit,
        In,
        WaitInit,
        Wait,
        OutInit,
        Out,
        End,
    };
    private eStep step_ = eStep.LoadInit;

    /// <summary>
    /// Only Back is ever stored here, by sendButtonMessage; None means no choice has been made yet.
    /// </summary>
    private screenMenu.eButtonLocalId selectButton_ = screenMenu.eButtonLocalId.None;                                //選択ボタン＝どのメニューが押されたか

    // オブジェクト初期化.
    public override void initialize()
    {
        base.initialize();

        //メッセージマネージャー
        MessageManager msgMan = SystemManager.getMessageManager();

        setActiveFlag(true);

        //ヘッダテキスト反映
        sendMessageScreen(objectMenu.eReceiveMessage.SetTitleText, msgMan.getMessage(EResourceMessage.START_AUTO, 147));


        step_ = eStep.LoadInit;
    }
    // ローカルな初期化.
    public override void _initialize()
    {
        base._initialize();
    }

    // 更新.
    public override void update()
    {
        base.update();

        switch (step_)
        {
            case eStep.LoadInit:	// ロード初期化.
                {
                    // ロード状態へ.
                    step_ = eStep.Load;
                }
                break;

            case eStep.Load:	// ロード中.
                {
                    step_ = eStep.InInit;
                }
                break;

            case eStep.InInit:		// インアニメーション初期化.
                {
                    // ヘッダインアニメーション.
                    sendMessageScreen(objectMenu.eReceiveMessage.TitleIn);
                    step_ = eStep.In;
                }
                break;

            // Waits on the screen's IsTitleAnimPlaying answer, unboxed as bool, before entering
            // Wait where input is accepted.
            case eStep.In:			// インアニメーション中.
                {
                    // ヘッダがインアニメーション中か.
                    if ((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying) == true)
                    {
                        break;
                    }

                    step_ = eStep.WaitInit;
                }
                break;

            case eStep.WaitInit:	// 待ち初期化.
                {
                    // 待ち状態へ.
                    step_ = eStep.Wait;
                }
                break;

            case eStep.Wait:		// 待ち中.
                {
                    // 選択肢が押されたか.
                    if (selectButton_ == screenMenu.eButtonLocalId.None)
                    {
                        // 選択が無ければ次に行かない.
                        break;
                    }

                    // Any recorded choice starts the header out-animation.
                    step_ = eStep.OutInit;
                }
                break;

            case eStep.OutInit:		// アウトアニメーション初期化.
                {
                    // ヘッダアウトアニメーション.
                    sendMessageScreen(objectMenu.eReceiveMessage.TitleOut);
                    step_ = eStep.Out;
                }
                break;

            case eStep.Out:			// アウトアニメーション中.
                {
                    // ヘッダがアウトアニメーション中か.
                    if ((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying) == true)
                    {
                        break;
                    }

                    // 次のステップへ.
                    step_ = eStep.End;


                    // Back asks the screen for the Top category and leaves step_ at End; any other
                    // value is cleared and the header in-animation replays from InInit.
                    switch (selectButton_)
                    {
                        case screenMenu.eButtonLocalId.Back:// 戻る.

                            //カテゴリ変更
                            sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Top);

                            break;

                        default:// 選択したカテゴリ.
                            {
                                // 選択肢リセット.
                                selectButton_ = screenMenu.eButtonLocalId.None;

                                // 初期化へ戻る.
                                step_ = eStep.InInit;
                            }
                            break;
                    }
                }
                break;

            case eStep.End:			// 終了.
                {


                }
                break;
        }
    }

    /// <summary>
    /// 描画の準備.
    /// </summary>
    public override void prepareDraw()
    {
        base.prepareDraw();
    }

    /// <summary>
    /// 進行の準備.
    /// </summary>
    public override void prepareProg()
    {
        base.prepareProg();
    }

    /// <summary>
    /// 死亡判定.
    /// </summary>
    /// <returns>判定結果.</returns>
    public override bool dead()
    {
        return base.dead();
    }

    /// <summary>
    /// リリース.
    /// </summary>
    public override void release()
    {
        // オブジェクトの無効化.
        setActiveFlag(false);

        base.release();
    }

    /// <summary>
    /// ボタンメッセージ送信.
    /// </summary>
    /// <param name="pParam">パラメータ.</param>
    /// <returns>true:引数で指定されたボタンでの操作を行っていた.</returns>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // 動作中なら受け取らない.
        if (step_ == eStep.Wait)
        {
            // ボタンが対象のものか.
            if (pParam.iId_ == (int)eButtonUniqueId.Menu)
            {
                // Button input counts only in Wait and only for a Menu button with local id Back;
                // the base handler always receives the input too, and its answer is returned.
                switch ((screenMenu.eButtonLocalId)pParam.iLocalId_)
                {
                    case screenMenu.eButtonLocalId.Back:	// 戻る.
                        selectButton_ = screenMenu.eButtonLocalId.Back;
                        break;
                }
            }
        }

        return base.sendButtonMessage(pParam);
    }
}
