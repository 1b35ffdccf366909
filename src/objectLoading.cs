/*
 * Switches named loading overlay objects on and off, using a short set and a larger long set, and
 * keeps the overlay up for a minimum time. beginLoad moves the step from Sleep to In, records the
 * type and starts the timer. endLoad moves it from In to Out. The load type is static, so every
 * instance reads and changes the same value.
 */
using UnityEngine;


//-----------------------------------------------
// ローディング.
//-----------------------------------------------
public class objectLoading : Base2DObject
{
	// ローディングの種類.
	public enum eLoadType
	{
		None = 0,	// なし.
		Short,		// 短ローディング.
		Long,		// 長ローディング.
		_Max
	}

	// ローディング状態.
	private enum eStep
	{
		None = 0,	// なし.
		Sleep,		// スリープ.
		In,			// 表示中.
		Wakeup,		// ウェイクアップ.
		Out,		// 閉じる中.
		_Max
	}

	//-----------------------------------------------
	// シェイクローディングで読み込むオブジェクト名.
	//-----------------------------------------------
	private static string[] ShortLoadObjectNames =
	{
		"hork-anime",			// 動くホーク
		"UI_loading_font_01",	// Loading...

	};

	//-----------------------------------------------
	// ロングローディングで読み込むオブジェクト名.
	//-----------------------------------------------
	private static string[] LongLoadObjectNames =
	{
		"hork-anime",			// 動くホーク
		"UI_loading_font_01",	// Loading...
		"UI_loading_win_01",	// ウィンドウ.
		"UI_loading_win_text",	// テキスト.
	};

	//-----------------------------------------------
	// シェイクローディングの最低保証時間.
	//-----------------------------------------------
	static readonly float DefForceWaitShort = 0.3f;

	//-----------------------------------------------
	// ロングローディングの最低保証時間.
	//-----------------------------------------------
	static readonly float DefForceWaitLong = 1.0f;

	//-----------------------------------------------
	// ローディングの種類.
	//-----------------------------------------------
	static private eLoadType LoadType = eLoadType.None;

	// ローディング状態.
	private eStep iStepNo_;

	// 表示時間.
	private UserValue timer_;

	//--------------------------------------------------
	// コンストラクタ.
	//--------------------------------------------------
	public objectLoading()
	{
		// Starts in Sleep so the first beginLoad can show the overlay.
		iStepNo_ = eStep.Sleep;
		// The display timer lives as long as this instance; beginLoad reloads it with the minimum
		// wait each time a load starts.
		timer_ = new UserValue();
		timer_.initialize();
		// LoadType is static, so building any new instance clears the type for all instances.
		LoadType = eLoadType.None;
	}

	//--------------------------------------------------
	// アップデート.
	//--------------------------------------------------
	public override void update()
	{
		// ルートに刺してGO最上位にオブジェクトを入れて
		// 消してるのでどこからでも呼ぶと止まる
		setActiveFlag(false);
	}

	//--------------------------------------------------
	// ローディング開始.
	//--------------------------------------------------
	public void beginLoad(eLoadType type)
	{
		// すでに開始している場合はここで終了.
		if (iStepNo_ != eStep.Sleep)
		{
			// ショートからロングへの切り替え以外なら終了.
			if ((LoadType != eLoadType.Short) || (type != eLoadType.Long))
			{
				// While already showing, only a Short load upgrading to Long gets past here. It
				// then turns on the long set and restarts the timer at 1.0 seconds.
				return;
			}
		}

		// ローディングの種類.
		setLoadType(type);

		// 読み込みを開始.
		iStepNo_ = eStep.In;
		// Must follow setLoadType, because the one-argument overload picks its objects from the
		// static type just stored.
		setLoadActiveFlag(true);

		// 最低限待つ時間を表示時間にします.
		timer_.setTimer( getForceWait() );

		iStepNo_ = eStep.In;
	}

	//--------------------------------------------------
	// ローディング停止.
	//--------------------------------------------------
	public void endLoad(eLoadType type)
	{
		// Only a loader that is showing (In) moves to Out; the type argument is ignored.
		if (iStepNo_ != eStep.In) return;
		iStepNo_ = eStep.Out;
	}

	//--------------------------------------------------
	// キャンバス強制待ち時間取得.
	//--------------------------------------------------
	public float getForceWait()
	{
		// Short gives 0.3 seconds and Long gives 1.0. None, which is what remains after the
		// objects are hidden, gives 0.
		if (LoadType == eLoadType.Short) return DefForceWaitShort;
		else if (LoadType == eLoadType.Long) return DefForceWaitLong;

		return 0.0f;
	}

	//--------------------------------------------------
	// 読み込みタイプ設定.
	//--------------------------------------------------
	public void setLoadType(eLoadType type)
	{
		LoadType = type;
	}

	//--------------------------------------------------
	// ローディングオブジェクトのアクティブフラグ設定.
	//--------------------------------------------------
	public void setLoadActiveFlag(bool flag)
	{
		setLoadActiveFlag(LoadType, flag);
	}

	//--------------------------------------------------
	// ローディングオブジェクトのアクティブフラグ設定.
	//--------------------------------------------------
	public void setLoadActiveFlag(eLoadType type, bool flag)
	{
		// 表示する場合はローディングの種類よってオブジェクトを使い分けます.
		if (flag)
		{
			// シェイクローディング.
			if (type == eLoadType.Short)
			{
				// Showing turns on only the set for the given type; a None type shows nothing.
				for( int i = 0; i < ShortLoadObjectNames.Length; ++i)
				{
					setActiveFlag( ShortLoadObjectNames[i], flag );
				}
			}
			// ロングローディング.
			else if (type == eLoadType.Long)
			{
				for( int i = 0; i < LongLoadObjectNames.Length; ++i)
				{
					setActiveFlag( LongLoadObjectNames[i], flag );
				}
			}
		}

		// 非表示にする場合は全て非表示にします.
		if (flag == false)
		{
			// Hiding ignores the type and turns off both sets, so names that appear in both lists
			// are switched off twice and end up off either way.
			for( int i = 0; i < ShortLoadObjectNames.Length; ++i)
			{
				setActiveFlag( ShortLoadObjectNames[i], flag );
			}
			for( int i = 0; i < LongLoadObjectNames.Length; ++i)
			{
				setActiveFlag( LongLoadObjectNames[i], flag );
			}
			// Clearing the type after hiding makes getForceWait return 0 until the next beginLoad.
			LoadType = eLoadType.None;
		}
	}
}
