using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ダイアログ管理オブジェクト
/// </summary>
public class SortDialogManageObject : Base2DObject
{
	// 使われるたびにインクリメントデクリメント
	private int useCount_;

	// DefaultPriorityを取ってくるので最後に設定されていたPriorityを残しておく
	private int oldPriority_;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SortDialogManageObject()
	{

	}

	/// <summary>
	/// 最後に設定したPriorityプロパティー
	/// </summary>
	/// <value>最後に設定したPriority</value>
	public int oldPriority
	{
		get { return oldPriority_; }
		set { oldPriority_ = value; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void initialize()
	{
		// Both name tables are joined in order, so the dialog's indices into
		// szUi03EquipSortDialogObjectName depend on this layout.
		base.initialize();

		/* 複数から使われたときに、同時起動を避けるためここで生成しておく */
		List<string> list = new List<string>();

        // ウィンドウ
        foreach (string s in DefineUi.szUi03SortDialogObjectName)
        {
            list.Add(s);
        }

        // 装備ソートダイアログ
        foreach (string s in DefineUi.szUi03EquipSortDialogObjectName)
        {
            list.Add(s);
        }

		// レイヤー数だけ生成
		setupManageObjects(list.ToArray());

		// 0番目のレイヤーだけアクティブに
		setManageObjectVisible(0, true);




		// 非アクティブに
		setActiveFlag(false);
	}


	/// <summary>
	/// マネージャー利用開始
	/// </summary>
	public void UseStart()
	{
		// Only the first user switches the manager on; later users just add to the count.
		if (useCount_ == 0)
		{
			// アクティブに
			setActiveFlag(true);

			// 0番目のレイヤーだけアクティブに
			setManageObjectVisible(0, true);
		}

		++useCount_;
	}

	/// <summary>
	/// マネージャー利用終了
	/// </summary>
	public void UseEnd()
	{
		--useCount_;
		// Only the last user switches it off. An extra UseEnd would push the count below zero and
		// keep it from ever reaching zero again.
		if (useCount_ == 0)
		{
			// 非アクティブに(0は使われてないかチェックしてるので絶対ない)
			setActiveFlag(false);

			// レイヤーを0に
			setManageObjectVisible(0, false);
		}
	}
};
