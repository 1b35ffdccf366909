/*
 * A 2D arena UI object that sets up its managed UI objects and turns itself active when
 * initialized, then turns itself inactive on release. Its message callback returns a managed
 * object for GetManageGameObject requests, and every other message goes to the base class.
 */
using System;

/// <summary>
/// アリーナ用
/// </summary>
public class objectArenaMenu : Base2DObject
{

    public enum eReceiveMessage
    {
        GetManageGameObject = 0,//!< UI管理用オブジェクト取得
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
        base.initialize();
        // The managed objects are set up before the object is made active, so GetManageGameObject
        // lookups have objects to return.
        this.setupManageObjects(DefineUi.szUi16ObjectName);

        this.setActiveFlag(true);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void _initialize()
    {
        base._initialize();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void update()
    {
        //表示を更新
        base.update();
    }

    /// <summary>
    /// 描画前
    /// </summary>
    public override void prepareDraw()
    {
        base.prepareDraw();
    }

    /// <summary>
    /// 更新前
    /// </summary>
    public override void prepareProg()
    {
        base.prepareProg();
    }

    public override bool dead()
    {
        return base.dead();
    }

    /// <summary>
    /// リリース
    /// </summary>
    public override void release()
    {
        // The object is made inactive before the base release, the reverse of the order used in
        // initialize.
        setActiveFlag(false);
        base.release();
    }

    /// <summary>
    /// ボタンメッセージ制御
    /// </summary>
    /// <param name="pParam">ボタンメッセージ</param>
    /// <returns>有効か</returns>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        return base.sendButtonMessage(pParam);
    }

    public override Object messageCallback(Object message, Object[] args)
    {
        if (message is eReceiveMessage)
        {
            eReceiveMessage pMessage = (eReceiveMessage)message;
            switch(pMessage)
            {
                case eReceiveMessage.GetManageGameObject:
                {
                    // On a valid argument, its EUi16Object value is cast to int and used as the
                    // index. On a mismatch, only an error is logged, and the message then falls
                    // through to the base handler below.
                    if(!Utility.typeCheck(args, new Type[] { typeof(EUi16Object) }))
                        DebugLog.PrintError("argument error" , DebugLog.Category.ALL);
                    else
                        return (Object)getManageGameObject((int)args[0]);
                }break;
            }
        }

        return base.messageCallback(message ,args);
    }
}
