/*
 * Sends MyPage to its Quest category once with argument 4, then idles. It learns MyPage's id from
 * the ScreenId message, and forwards every screenMyPage.eReceiveMessage to that id. start arms the
 * Ready step, and the next update sends the request and parks in Wait.
 */
using System;

// 再挑戦
public class screenQuestRetire : BaseScreen {
    // 動き
    public enum eStep {
        None = 0,
        Ready,
        Wait,

        _Max,
    }
    
    /// <summary>MyPageのID取得.</summary>
    private uint iMyPageScreenId_ = 0;
    /// <summary>動き.</summary>
    private eStep iStep_ = eStep.None;
    
    /// <summary>メッセージ取得.</summary>
    protected override object messageCallback(object message, object[] args) {
        // screenMyPageからきたメッセージはすべて送信する
        if (message is screenMyPage.eReceiveMessage) {
            return sendMessage(iMyPageScreenId_, message, args);
        }
        // screenMyPageから送られたメッセージの保管
        if (message is screenMyPage.eSendMessage) {
            // ScreenId must arrive before update sends ChangeCategory. Before that, the id is 0.
            switch ((screenMyPage.eSendMessage)(int)message) {
            case screenMyPage.eSendMessage.ScreenId:
                if (!Utility.typeCheck(args, new System.Type[] { typeof(uint) })) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    return null;
                }
                iMyPageScreenId_ = (uint)args[0];
                return null;
            }
        }
        // Any other message, including other eSendMessage values, returns null without reaching
        // the base class.
        return null;
    }
    
    /// <summary>開始.</summary>
    public override void start() {
        iStep_ = eStep.Ready;
    }
    
    /// <summary>更新.</summary>
    public override void update() {
        switch (iStep_) {
        case eStep.Ready:
            // Runs on the first update after start. Wait has no exit, so the request goes out only
            // once per start.
            sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory,
                new object[] { screenMyPage.eCategory.Quest, 4 });
            iStep_ = eStep.Wait;
            break;
        case eStep.Wait:
            break;
        }
        
        // 継承
        base.update();
    }
}
