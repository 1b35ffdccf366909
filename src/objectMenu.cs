/*
 * Game menu layer that sets up its managed UI objects from the szUi19ObjectName table, caches the
 * title label and starts with everything hidden. After that, other code drives it only through
 * messageCallback: it can fetch a managed GameObject, set the title text, play the title in or out
 * animation, and poll whether that animation is still running. The lifecycle overrides only
 * forward to the base class.
 */
using UnityEngine;

/// <summary>
/// ゲームメニュー
/// </summary>
public class objectMenu : Base2DObject
{
	/// <summary>
	/// Message ids handled by messageCallback. Each case checks its own argument types, and any id
	/// that is not handled falls through to the base callback.
	/// </summary>
	public enum eReceiveMessage
	{
		GetManageGameObject = 0,	// GameObjectの取得
	
		SetTitleText,
		
		TitleIn,
		TitleOut,
		IsTitleAnimPlaying,

	}

	//--------------------------------------
	// Member
	//--------------------------------------
	private UILabel		titleText_;//見出しの文字

	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public objectMenu()
	{
		
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void initialize()
	{
		base.initialize();
		
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void _initialize()
	{
		// Base setup runs first. Then the managed objects are built from the szUi19ObjectName
		// table and the Title's parent is activated, so TitleIn can show the Title later even
		// though every managed object starts hidden.
		base._initialize();
		
		//自身のGameObjectを初期化
		setupManageObjects(DefineUi.szUi19ObjectName);
		//親を表示
		getManageGameObject((int)EUi19Object.Title).transform.parent.gameObject.SetActive(true);
		
		// The child named "Label" under the Title object is cached here. _initialize must
		// therefore run before any SetTitleText message, or the field is still null when it is
		// written.
		titleText_	= getGameObject( getManageGameObject((int)EUi19Object.Title), "Label" ).GetComponent<UILabel>();
		
		//最初は非表示
		setManageObjectVisible(false);
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public override void update()
	{
		base.update();
	}
	
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	public override void prepareProg()
	{
		base.prepareProg();
	}
	
	/// <returns>
	/// true:消滅待ち<br />
	/// </returns>
	public override bool dead()
	{
		return base.dead();
	}
	
	/// <summary>
	/// 解除
	/// </summary>
	public override void release()
	{
		base.release();
	}

	/// <summary>
	/// ボタン押下のメッセージ送信
	/// </summary>
	/// <returns>
	/// true:引き渡し完了
	/// </returns>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// trueの場合 BaseScreen::sendButtonMessage が入力を止める
		return base.sendButtonMessage( pParam );
	}

	
	/// <summary>
	/// メッセージ
	/// </summary>
	/// <param name="message">
	/// メッセージ種別<br />
	/// 各クラスで定義
	/// 例　objectPlayer.eReceiveMessage
	/// </param>
	/// <param name="args">
	/// メッセージ引数<br />
	/// 各クラスで定義、共用部分は便利関数を用意
	/// </param>
	public override object messageCallback(object message, object[] args)
	{
		// Messages of any other type skip this block and go straight to the base callback at the
		// end.
		if( message is eReceiveMessage )
		{
			switch( (eReceiveMessage)message )
			{
			case eReceiveMessage.GetManageGameObject:
			{
				// Needs exactly one argument of type EUi19Object. If Utility.typeCheck rejects
				// args, the error is logged and break leaves the switch, so the message is handed
				// to base.messageCallback instead.
				if( !Utility.typeCheck(args, new System.Type[]{
					typeof(EUi19Object),
				}) )
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				
				// The enum value is cast to int to index the managed objects, and the GameObject
				// is returned boxed as object.
				return getManageGameObject( (int)args[0] );
			}
			case eReceiveMessage.SetTitleText:
			{	
				// Needs one string argument. On mismatch it logs and falls through to the base
				// callback, and the label text stays unchanged.
				if( !Utility.typeCheck(args, new System.Type[]{
					typeof(string),
				}) )
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				titleText_.text = (string)args[0];
				
			}return null;
			// TitleIn makes the Title visible before it plays the in clip. TitleOut only plays the
			// out clip and does not change visibility.
			case eReceiveMessage.TitleIn:
			{
				//UI_19_midasi_in
				setManageObjectVisible( (int)EUi19Object.Title, true );
				getManageGameObject((int)EUi19Object.Title).animation.Play( "UI_19_midasi_in" );
				
			}return null;
			case eReceiveMessage.TitleOut:
			{
				//UI_19_midasi_out
				getManageGameObject((int)EUi19Object.Title).animation.Play( "UI_19_midasi_out" );
				
			}return null;
			case eReceiveMessage.IsTitleAnimPlaying:
			{
				// Returns a boxed bool from the Title's legacy Animation component, so callers can
				// poll it every frame after TitleIn or TitleOut to wait for the clip to end.
				return getManageGameObject((int)EUi19Object.Title).animation.isPlaying;
			}
			}
		}
	
		return base.messageCallback(message, args);	
	}
}
