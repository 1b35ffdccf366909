/*
 * Opens the profile view for the local player inside the menu, reusing objectProfile with the
 * player's own id and the category passed in. Close and IsClose requests from the menu screen are
 * translated into the profile's own messages, and CloseEnd decides where navigation goes once the
 * profile closes.
 */
using UnityEngine;
/// <summary>
/// メニュー用プレイヤー情報.
/// </summary>
public class objectMenuPlayerInfo : objectProfile
{
    /// <summary>
    /// The profile owner is always GameManager.getPlayerId(); srcCategory is passed unchanged to
    /// the base class.
    /// </summary>
    public objectMenuPlayerInfo(screenMyPage.eCategory srcCategory) : base(GameManager.getPlayerId(), srcCategory)
    {

    }

    // オブジェクト初期化.
    public override void initialize()
    {
        base.initialize();

        // Sends OpenProfile to this same object right after base initialization, so the profile
        // opens without further input.
        sendMessageObject(getObjectId(), objectProfile.eReceiveMessage.OpenProfile);
    }


    /// <summary>
    /// メッセージ受信.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="args">Arguments.</param>
    public override object messageCallback(object message, params object[] args)
    {
        // 自イベントメッセージ.
        if (message is screenMenu.eSendMessage)
        {
            switch ((screenMenu.eSendMessage)(int)message)
            {
                case screenMenu.eSendMessage.Close:// 終了.
                    {
                        // Both menu requests are forwarded to the base handler as the matching
                        // objectProfile messages, with the same args.
                        return base.messageCallback(objectProfile.eReceiveMessage.Close, args);
                    }

                case screenMenu.eSendMessage.IsClose:// 終了判別.
                    {
                        return base.messageCallback(objectProfile.eReceiveMessage.IsClose, args);
                    }
            }
        }

        return base.messageCallback(message, args);
    }

    public override void CloseEnd()
    {

            // Stays true only when a screenMyPage exists and its category is not Menu; in that
            // case nothing further happens. A missing screen, with id 0 or a null result, is
            // treated like Menu.
            bool isChangeCategory = false;

            uint id_my = SystemManager.getScreenId<screenMyPage>();
            if (id_my != 0)
            {
                screenMyPage my = SystemManager.getScreen(id_my, true) as screenMyPage;

                if(my!=null)
                {
                    if(my.getCategory()!=screenMyPage.eCategory.Menu)
                    {
                        isChangeCategory = true;
                    }
                }
            }

            if(isChangeCategory)
            {

            }
            else
            {
                // The boxed reply is unboxed through int into NextScene. Record moves the menu to
                // the Record category; Close and any other value go back to the source category,
                // or to the menu's Top when the source category is None.
                NextScene Result = (NextScene)(int)sendMessageObject(getObjectId(), eReceiveMessage.GetNextScene);
                switch (Result)
                {
                    case NextScene.Close:
                    default:
                        {
                            //次の画面が無いので通常のiconカテゴリに戻る

                            screenMyPage.eCategory srcCategory = GetSrcCategory();
                            if (srcCategory == screenMyPage.eCategory.None)
                            {
                                sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Top);
                            }
                            else
                            {
                                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, srcCategory);
                            }
                        }
                        break;

                    case NextScene.Record:
                        {
                            //戦歴に飛ぶ
                            sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Record);
                        }
                        break;
                }
            }
    }
}
