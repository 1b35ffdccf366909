using UnityEngine;

/**
 * プロフィールスクリーンクラス
 */
public class screenProfile : BaseScreen
{
	/**
	 * @brief	レシーブメッセージ
	 */
	public enum eReceiveMessage
	{
		/// 初期化をするかどうか
		IsInit,
	};

	/// 初期化をするかどうか
	private bool init_ = false;

	/**
	 * @brief	コンストラクタ
	 */
	public screenProfile()
	{
	}

	/**
	 * @brief	readyのロード中判定
	 * @retval	true	ロード中
	 * @retval	false	ロード完了
	 */
	public override bool readywait()
	{
		return false;
	}

	/**
	 * @brief	開始
	 */
	public override void start()
	{
		// 前スクリーンの遷移用オブジェクトを非表示
		GameObject exitObj = Utility.findChildObjectPath(ResourceManager.getLoadedGameObject("UI_32"),
			new string[]{ "Camera", "Anchor", "UI_32_title_anchor" });
		int childrenCount = exitObj.transform.childCount;
		for(int j = 0; j < childrenCount; ++j)
		{
			exitObj.transform.GetChild(j).gameObject.SetActive(false);
		}
		exitObj.SetActive(true);

		// Reported to others through the IsInit message once start has run.
		init_ = true;
	}

	/**
	 * @brief	loadのロード中判定
	 * @retval	true	ロード中
	 * @retval	false	ロード完了
	 */
	public override bool loadwait()
	{
		// The screen size is applied only after the scene root exists, because it uses a path
		// inside that scene.
		if (! isLoadedScene("UI_32", "UI_32_Root")) { return true; }
		SystemManager.SetSceneScreenSize(new string[]{
			"UI_32_Root/Camera/Anchor"});
		return false;
	}

	/**
	 * @brief	ロード開始
	 */
	public override void load()
	{
		requestLoadScene("UI_32", "UI_32_Root", true);
	}

	/**
	 * @brief	メッセージ受信
	 * @param	message	メッセージ
	 * @param	args	引数
	 * @retval	null	処理を止めない
	 * @retval	null以外	処理を止める
	 */
	protected override object messageCallback(object message, object[] args)
	{
		if (message is eReceiveMessage)
		{
			switch((eReceiveMessage)message)
			{
			// The bool is returned boxed. Any non-null value stops further handling.
			case eReceiveMessage.IsInit: return init_;
			}
		}

		return base.messageCallback(message, args);
	}
}
