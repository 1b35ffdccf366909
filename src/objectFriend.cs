/// <summary>
/// A 2D UI object that builds its managed objects from DefineUi.szUi18ObjectName on initialize,
/// sets itself active, and sets itself inactive before the base release. Its message callback
/// answers only GetManageGameObject, returning the managed game object whose index is the
/// EUi18Object argument. Every other message, including the remaining eReceiveMessage values, goes
/// to the base class.
/// </summary>
public class objectFriend : Base2DObject
{
    public enum eReceiveMessage
    {
        GetManageGameObject,            // 管理オブジェクト取得

        SetTitleText,                   // タイトルテキストを設定

        PlayAnimTitleIn,                // タイトルインアニメーション開始要求
        PlayAnimTitleOut,               // タイトルアウトアニメーション開始要求
        IsPlayAnimTitle,                // タイトル再生中？

        PlayAnimWindowIn,               // ウィンドウインアニメーション開始要求
        PlayAnimWindowOut,              // ウィンドウアウトアニメーション開始要求
        IsPlayAnimWindow,               // ウィンドウ再生中？
    }

    private UnityEngine.GameObject title_ = null;
    private UILabel titleText_ = null;
    private UnityEngine.GameObject window_ = null;

    /// <summary>
    /// constructor
    /// </summary>
    public objectFriend()
    {
    }


    /// <summary>
    /// initialize()
    /// </summary>
    public override void initialize()
    {
        base.initialize();

        setupManageObjects(DefineUi.szUi18ObjectName);

        setActiveFlag(true);
    }
    
    /// <summary>
    /// _initialize()
    /// </summary>
    public override void _initialize()
    {
        base._initialize();
    }

    
    /// <summary>
    /// update()
    /// </summary>
    public override void update()
    {
        base.update();
    }
    
    
    /// <summary>
    /// prepareDraw()
    /// </summary>
    public override void prepareDraw()
    {
        base.prepareDraw();
    }


    /// <summary>
    /// prepareProg()
    /// </summary>
    public override void prepareProg()
    {
        base.prepareProg();
    }
    
    
    /// <summary>
    /// dead()
    /// </summary>
    public override bool dead()
    {
        return (base.dead());
    }
    
    
    /// <summary>
    /// release()
    /// </summary>
    public override void release()
    {
        // Deactivation happens before the base release runs, the reverse of the order in
        // initialize.
        setActiveFlag(false);

        base.release();
    }


    /// <summary>
    /// ボタン入力のメッセージを送ってきた
    /// </summary>
    /// <param name="pParam">入力情報</param>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        return (base.sendButtonMessage(pParam));
    }


    /// <summary>
    /// messageCallback()
    /// </summary>
    public override object messageCallback(object message,object[] args)
    {
        if(message is eReceiveMessage)
        {
            eReceiveMessage receive = (eReceiveMessage)message;
            switch(receive)
            {
            case eReceiveMessage.GetManageGameObject:
                if(Utility.typeCheck(args, typeof(EUi18Object)))
                {
                    // The EUi18Object argument is cast to int and used directly as the
                    // managed-object index.
                    return getManageGameObject((int)args[0]);
                }

                // A wrong argument is logged and then passed on to the base callback rather than
                // returning null.
                DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                break;
            }
        }

        return (base.messageCallback(message,args));
    }
}
