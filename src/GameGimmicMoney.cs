/*
 * Collects the points of a money drop. Init resets the total and seeds it from the first gimmick
 * parameter, and AddPoint can add more. When collection ends, the total goes to the cockpit's
 * money count, the get sound plays and the gimmick ends.
 */
using UnityEngine;

/// <summary>
/// お金ギミック
/// </summary>
public class GameGimmicMoney : GameGimmickBase
{
	// 加算ポイント
	private int m_addPoint = 0;

	// 加算された数
	private int m_addCount = 0;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameGimmicMoney()
		: base()
	{
	}

	/// <summary>
	/// 加算した数を取得する
	/// </summary>
	/// <returns>加算した数</returns>
	public int addCount
	{
		get { return m_addCount; }
	}

	/// <summary>
	/// Each call adds to the total and counts one addition; e.g. Init with 50 and then AddPoint(30)
	/// gives 80 points and a count of 2.
	/// </summary>
	public void AddPoint(int point)
	{
		m_addPoint += point;
		++m_addCount;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();

		m_addPoint = 0;
		m_addCount = 0;

		if (gimmickParams.Length > 0)
		{
			AddPoint(gimmickParams[0]);
		}
	}

	/// <summary>
	/// 回収位置の取得
	/// </summary>
	protected override Vector3 GetCollectPos()
	{
		var pos = cockpitManager.GetGimmickIconPos(GimmickType.Money);
		// Targets the money icon, 16 units below it and lowered further by the item's height.
		return new Vector3(pos.x, pos.y - position.y - 16.0f, position.y);
	}

	/// <summary>
	/// 吸い込み終了処理を行う
	/// </summary>
	protected override void PhaseCollectEnd()
	{
		GameCockpitManager gameCockpit = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		// Adds the whole accumulated total at once, not one per gimmick.
		gameCockpit.AddGimmickCount(GimmickType.Money, m_addPoint);

		PlayGimmickGetSe();

		phase = Phase.End;
	}
}
