/*
 * Hosts one category object inside the UI_06_quest scene under the my-page screen. load requests
 * the scene, and loadwait holds until that scene is loaded and the my-page screen no longer
 * replies 1, then sets the screen size. start wraps the scene in a managed 2D object, builds the
 * category object under it and dims the home background. messageCallback takes the my-page
 * screen's id, forwards my-page messages to it and records category change requests, which update
 * carries out only after fade-in ends.
 */
#define __OFF__DEBUG_

using UnityEngine;

/// <summary>
/// マイページで動くクエスト画面のスクリプト
/// </summary>
public class screenCityOfTheDead : BaseScreen
{
  /// <summary>
  /// 内部カテゴリー.
  /// </summary>
  public enum eCategory
  {
    /// <summary>
    /// Main is the only category; _Max marks the count.
    /// </summary>
    Main = 0,

    _Max,
  }

  /// <summary>
  /// 上位から送られてくるメッセージ
  /// </summary>
  public enum eReceiveMessage
  {
    ChangeCategory = 0, //!< (eCategory iCategory)カテゴリーの変更
  }

  private eCategory iCurrentCategory_;
  /// <summary>
  /// A ChangeCategory message sets only this field; update swaps categories when it differs from
  /// the current one.
  /// </summary>
  private eCategory iNextCategory_;

  private eStep iStep_;

  /// <summary>
  /// Set by the ScreenId message; loadwait, start and messageCallback all send to this id.
  /// </summary>
  private uint iMyPageScreenId_;		//!< マイページ用画面制御クラスのid

  private Base2DObject ui06Object_ = null;

  /// <summary>
  /// Id of the live category object; releaseCategory sends it the dead request.
  /// </summary>
  private uint objectId_;

  /// <summary>
  /// コンストラクタ
  /// </summary>
  public screenCityOfTheDead()
  {
    DebugLog.Print( "Construct MyPage CityOfTheDead", DebugLog.Category.ALL );
    iNextCategory_ = eCategory.Main;
    iCurrentCategory_ = iNextCategory_;
    iStep_ = eStep.Ready;
  }

  /// <summary>
  /// ボタンメッセージを送信する
  /// </summary>
  /// <param name="pParam">ボタンパラメータ</param>
  /// <returns>true : 正常に処理された false : エラー</returns>
  public override bool sendButtonMessage( InputReceiveParam pParam )
  {
    // 各カテゴリーの処理へ任せる
    return base.sendButtonMessage( pParam );
  }

  /// <summary>
  /// カテゴリオブジェクトの作成
  /// </summary>
  private void createCategory()
  {
    BaseObject pObject;
    switch ( iNextCategory_ )
    {
      case eCategory.Main:
        pObject = new objectCityOfTheDead();
        // The category object is attached under the wrapper's first managed game object, so start
        // must build ui06Object_ before calling this.
        objectId_ = addObject(
            pObject,
            ui06Object_.getManageGameObject( 0 )
        );
        break;
    }
    initializeImmediate( objectId_ );
  }

  //-------------------------------------------------------------

  /// <summary>
  /// カテゴリオブジェクトの削除処理
  /// </summary>
  private void releaseCategory()
  {
    sendObjectDead( objectId_ );
    ui06Object_.setManageObjectVisible( false );

    // Warns if a network error callback is still registered, then releases it either way.
    if ( !NetBaseObject.isReleasedErrorCallback() )
    {
      Debug.LogWarning( "warning : Network error callback is not release!!" );
    }
    NetBaseObject.releaseErrorCallBack();
  }

  //-------------------------------------------------------------

  /// <summary>
  /// 更新
  /// </summary>
  public override void update()
  {
    switch( iStep_ )
    {
      case eStep.Ready:
        // Holds in Ready until fade-in ends; a category change is only acted on from Idle.
        if( GameManager.isFadeInEnd() == false )
        {
          break;
        }
        iCurrentCategory_ = iNextCategory_;
        iStep_ = eStep.Idle;
        break;

      case eStep.Idle:
        if ( iNextCategory_ != iCurrentCategory_ )
        {
          releaseCategory();
          createCategory();

          // Going back to Ready makes the new category wait for fade-in before another change is
          // considered.
          iStep_ = eStep.Ready;
        }
        break;
    }

    //基底クラスを呼ぶ形にしてください
    base.update();
  }

  /// <summary>
  /// 全て読み終わるのを待つ
  /// </summary>
  /// <returns>false : すべての読み込み終了 true : 読み込み中</returns>
  public override bool readywait()
  {
    return base.readywait();
  }

  /// <summary>
  /// オブジェクト生成と初期化
  /// </summary>
  public override void start()
  {
    base.start();

    ui06Object_ = new Base2DObject();
    uint pContentId = addObject( ui06Object_, "UI_06_quest" );
    initializeImmediate( pContentId );
    ui06Object_.setupManageObjects( DefineUi.szUi06ObjectName );
    // Managed objects start hidden; releaseCategory hides them again when a category is replaced.
    ui06Object_.setManageObjectVisible( false );

    createCategory();

    //ホームを暗くする
    sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable ,new object[]{ Color.white, 0.5f } );
  }

  /// <summary>
  /// シーンの読み込みが終わるのを待つ.
  /// </summary>
  /// <returns> false : 前ロック中 true : ロック中</returns>
  public override bool loadwait()
  {
    // Returning true keeps the screen waiting while the scene is still loading.
    if( isLoadedScene( "UI_06_quest", "UI_06_quest_Root" ) == false )
    {
      return true;
    }

    object pMyPageResult = sendMessage( iMyPageScreenId_,
      screenMyPage.eReceiveMessage.OldScreeAlive
    );

    if( pMyPageResult != null )
    {
      // A reply of 1 keeps this screen waiting; null or any other value lets loading go on.
      if( (int)pMyPageResult == 1 )
      {
        return true;
      }
    }

    //画面サイズ設定
    SystemManager.SetSceneScreenSize( new string[] { "UI_06_quest_Root/Camera/Anchor" } );

    return base.loadwait();
  }

  /// <summary>
  /// 読み込み開始.
  /// </summary>
  public override void load()
  {
    base.load();
    requestLoadScene( "UI_06_quest", "UI_06_quest_Root", true );
  }

  /// <summary>
  /// 初期化.
  /// </summary>
  public override void initialize()
  {
  }

  public override void release()
  {
    base.release();
    DebugLog.Print( "Release MyPage CityOfTheDead", DebugLog.Category.ALL );
  }

  /// <summary>
  /// メッセージコールバック
  /// データを送っても帰ってくるのは 子クラスにより実装すること
  /// </summary>
  /// <param name="message">書き方はenumのメモを参照</param>
  /// <param name="args">オプション</param>
  /// <returns>返答</returns>
  protected override object messageCallback( object message, object[] args )
  {
    // My-page messages go straight to the my-page screen, and its reply is returned unchanged.
    if ( message is screenMyPage.eReceiveMessage )
    {
      //マイページ用のメッセージはそのまま転送
      return sendMessage( iMyPageScreenId_, message, args );
    }

    if ( message is screenMyPage.eSendMessage )
    {
      screenMyPage.eSendMessage enMessage = (screenMyPage.eSendMessage)message;
      switch ( enMessage )
      {
        case screenMyPage.eSendMessage.ScreenId:
          // On a failed argument check the error is logged and null is returned without storing an
          // id.
          if ( !Utility.typeCheck( args, typeof( uint ) ) )
          {
            DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
            break;
          }
          iMyPageScreenId_ = (uint)args[0];
          return null;
      }
      return null;
    }

    if ( message is eReceiveMessage )
    {
      eReceiveMessage enMessage = (eReceiveMessage)message;
      switch ( enMessage )
      {
        case eReceiveMessage.ChangeCategory:
          if ( !Utility.typeCheck( args, typeof( eCategory ) ) )
          {
            DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
            break;
          }
          // Only the next category is stored here; update performs the swap.
          iNextCategory_ = (eCategory)args[0];
          return null;
      }
    }

    return null;
  }

  /// <summary>
  /// この画面の状態
  /// </summary>
  public enum eStep
  {
    None = 0,
    Ready,
    Idle,

    _Max,
  }
}
