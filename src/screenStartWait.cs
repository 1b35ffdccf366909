using UnityEngine;

/// <summary>
/// 開始用のwait
/// 
/// 昇華ペインのページ移動の為に使用する事を想定して作りましたが
/// ローディング不要で仲介が終わった際に
/// 何でもいいからある画面に戻したい場合などに使用してもらう予定でした
/// </summary>
public class screenStartWait : BaseScreen
{
    // マイページのスクリーンID
    private uint iMyPageScreenId;

    // 遷移先カテゴリ
    private screenMyPage.eCategory iNextCategory;

    // 進行段階
    private int iStep;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public screenStartWait(screenMyPage.eCategory category)
    { 
        iNextCategory = category;
        iStep = 0;
    }

	/// <summary>
	/// メッセージコールバック
	/// </summary>
	/// <param name="message">届いたメッセージパラメータ</param>
	/// <param name="args">引数</param>
	/// <returns>戻り値(やり方しだいではどんな値でも出てくる可能性あり。基本的に使わないと思うけど使う場合は注意)</returns>
	protected override object messageCallback(
		object message,				/* 届いたメッセージパラメータ */
		params object[] args		/* 引数 */
		)
	{
        // マイページにメッセージを送信する
        if (message is screenMyPage.eReceiveMessage)
        {
            // Messages meant for the My Page screen are forwarded using the id set by
            // ScreenId, which is 0 until that message arrives.
            return sendMessage(iMyPageScreenId, message, args);
        }
        else if (message is screenMyPage.eSendMessage)
        {
            switch ((screenMyPage.eSendMessage)message)
            {
                case screenMyPage.eSendMessage.ScreenId:
                    // The id is taken only when args holds a uint; otherwise an error is logged
                    // and the method falls through to return null.
                    if (!Utility.typeCheck(args, typeof(uint)))
                    {
                        DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                        break;
                    }
                    else
                    {
                        iMyPageScreenId = (uint)args[0];
                        return null;
                    }
            }
        }


        return null;
	}

	/// <summary>
	/// ヒエラルキー人員を配置する
	/// </summary>
	public override void initialize()
	{
	}

	/// <summary>
	/// スクリーンの始まり
	/// </summary>
	public override void start()
	{
	}

	/// <summary>
	/// 読み込み前に待ちが必要か？
	/// </summary>
	/// <returns>だめ:true じゃなかったらfalseお願いします</returns> 
	public override bool readywait()
	{
        // The cast assumes My Page answers IsNetAsync with a boxed int; a null or another type
        // throws here. A result of 1 keeps the load waiting.
        int result = (int)sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.IsNetAsync);
        if (result == 1)
        {
            return true;
        }
        return false;
	}

	/// <summary>
	/// 読み込みの時にアップデート以外に何かやる
	/// </summary>
	public override void load()
	{
	}

	/// <summary>
	/// 読み込み終了の前にまだ待ちが必要か？
	/// </summary>
	/// <returns>はい:true さっさと終わらせたいならbreakからの下はfalseでいいよ</returns> 
	public override bool loadwait()
	{
		return false;
	}

	/// <summary>
	/// updateで関数を実行し終了する前に(breakで)返ってくる関数
	/// </summary>
	public override void update()
	{
        switch (iStep)
        {
            // ChangeCategory is sent once, on the first update; after that the step stays at 1 and
            // does nothing.
            case 0:
                // 遷移
                sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory, iNextCategory);
                iStep++;
                break;
            case 1:
                break;
        }


    }

	/// <summary>
	/// 終わる前に行う行為
	/// 
	/// 復帰などスタックが遷移した場合はされません(本当に完全に終わる場合ackの場合だけ通る)
	/// </summary>
	public override void end()
	{
	}

	/// <summary>
	/// スクリーン削除前に行う行為
	/// </summary>
	public override void release()
	{ 
	}

	/// <summary>
	/// 終わる前に待つ場合
	/// </summary>
	/// <returns>はい:true さっさと終わらせたいならbreakからの下はfalseでいいよ</returns> 
	public override bool endwait()
	{
		return false;
	}
}
