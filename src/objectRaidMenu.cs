using UnityEngine;
/// <summary>
/// レイドメニュー
/// </summary>
public class objectRaidMenu : Base2DObject
{
    //--------------------
    // Use this for initialization.
    //--------------------
    public override void initialize()
    {
        base.initialize();
        // Elements must be registered before the object is marked active, so a message arriving
        // once active can already look them up.
        setupManageObjects(DefineUi.szUi16ObjectName);
        //オブジェクトを生存状態へ
        setActiveFlag(true);
    }
    public override void _initialize()
    {
        base._initialize();
    }
    //--------------------
    // Update is called once per frame.
    //--------------------
    public override void update()
    {
        base.update();
    }
    //--------------------
    // 描画準備
    //--------------------
    public override void prepareDraw()
    {
        base.prepareDraw();
    }
    //--------------------
    // 進行計算
    //--------------------
    public override void prepareProg()
    {
        base.prepareProg();
    }
    //--------------------
    // オブジェクトが有効かのフラグ取得、オーバーライド
    //
    // @return []  TRUE    : 生存
    //         []  FALSE   : 死亡     開放されます
    //--------------------
    public override bool dead()
    {
        return base.dead();
    }
    //--------------------
    // 開放要求
    //--------------------
    public override void release()
    {
        //オブジェクトを無効化
        setActiveFlag(false);

        // The flag is cleared before the base release runs.
        base.release();
    }
    //--------------------
    // ボタンのメッセージを受信
    //
    // @access  public
    //
    // @param   [in]   InputReceiveParam : pParam   ボタン情報
    //
    // @return TRUE  : 引き渡し完了
    //         FALSE : 未処理(引き渡されていない)
    //--------------------
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        return base.sendButtonMessage(pParam);		//スーパークラスへ引き渡し
    }
    //----------------------------------------
    //   メッセージを他オブジェクトから記録し、メッセージを解釈する
    //
    //  @access public
    //  @param   object message         :メッセージ
    //  @param   object		   			:pData    情報データ
    //  @return  object			  		:返り値
    //  @since   : 2012/05/31
    //----------------------------------------	
    public enum eReceiveMessage
    {
        GetManageGameObject,
    }
    public override object messageCallback(object message, params object[] args)
    {
        // A message that is not an eReceiveMessage maps to -1, which matches no case and falls
        // through to the base class.
        switch (message is eReceiveMessage ? (int)message : -1)
        {
            case (int) eReceiveMessage.GetManageGameObject:
                // The argument list must match the EUi16Object type; otherwise an error is logged
                // and the message is passed on to the base class instead of returning an element.
                if(! Utility.typeCheck( args,typeof(EUi16Object) ))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    break;
                }
                // The enum argument is cast to int to index the elements registered in initialize.
                return getManageGameObject((int)args[0]);
        }
        return base.messageCallback (message, args);
    }
}
