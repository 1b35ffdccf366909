/*
 * Moves a dropped material item and its own model object. On appearing it flies along one arc,
 * then along a shorter bounce arc that SetupTargetPosBound computes, and then waits. When
 * collected it shrinks from 160 to 64 while heading to the cockpit's material icon, adds one to
 * the material count and plays the get sound. Update places the model MATERIAL_OFFSET above the
 * base position and shows it only after that first placement. Release destroys the model.
 */
using UnityEngine;

/// <summary>
/// 素材ギミック
/// </summary>
public class GameGimmicMaterial : GameGimmickBase
{
	// 出現時のくバウンド力
	private static float BOUND_SCALE = 0.3f;

	// 素材のみの出現オフセット
	private static float MATERIAL_OFFSET = 10.0f;

	// 初期スケール
	private static float SCALE = 160.0f;

	// 最終スケール
	private static float FINAL_SCALE = 64.0f;

	// 素材のギミックはこちらのオブジェを参照する
	private GameObject modelData_ = null;

	// 発生時のステップ
	private int occurrenceStep_ = 0;

	// 更新時のステップ
	private int updateStep_ = 0;

	// スケール値
	private float scale_ = SCALE;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameGimmicMaterial()
		: base()
	{
	}

	/// <summary>
	/// メッシュのアピールに参加するかどうか
	/// ※素材の場合は参加しない
	/// </summary>
	public override bool isCombine
	{
		// Always false for materials: they draw through their own modelData_ object instead of
		// joining the combined mesh.
		get { return false; }
	}

	/// <summary>
	/// 外部からモデルデータを使用する
	/// </summary>
	public override GameObject modelData
	{
		get
		{
			return modelData_;
		}
		set
		{
			// The manager assigns a fresh clone of its material template here before calling Init.
			// From then on this class owns the object and destroys it in Release.
			modelData_ = value;
		}
	}

	/// <summary>
	/// 回収位置の取得
	/// </summary>
	protected override Vector3 GetCollectPos()
	{
		var pos = cockpitManager.GetGimmickIconPos(GimmickType.Material);
		// Same formula as money but also subtracts MATERIAL_OFFSET, to make up for the lift Update
		// adds to the model; e.g. icon (100, 50) and position.y 20 give (100, 50 - 20 - 16 - 10 =
		// 4, 20).
		return new Vector3(pos.x, pos.y - position.y - 16.0f - MATERIAL_OFFSET, position.y);
	}

	/// <summary>
	/// 発生フェーズ
	/// </summary>
	protected override void PhaseOccurrence()
	{
		int step;
		// The switch runs again whenever a pass advances the step, so the next step starts in the
		// same frame; the loop stops on a pass that leaves the step unchanged.
		do
		{
			step = occurrenceStep_;

			switch (occurrenceStep_)
			{
				case 0:
					m_time += Time.deltaTime;
					if (m_time >= m_moveTime)
					{
						// Subtracting Time.deltaTime as well cancels the one case 1 adds when it
						// runs in this same frame, so the bounce starts with just the overshoot;
						// e.g. moveTime 0.5, m_time 0.52 and dt 0.03 give -0.01 here and 0.02
						// after case 1.
						m_time -= m_moveTime + Time.deltaTime;

						// Snaps to the exact landing point so the overshoot does not move the item
						// past it.
						CheckAndSetPosition(m_firstPos + m_targetVec);

						// The bounce starts from m_settingPos, read after the landing point was
						// applied.
						m_firstPos = m_settingPos;

						// 出現時の素材はバウンドする処理が入るため計算をすべてやり直す
						SetupTargetPosBound();

						++occurrenceStep_;
					}
					else
					{
						float t = m_time / m_moveTime;
						Vector3 pos;
						// Height is a quadratic in time, while x and z move linearly with t,
						// giving an arc toward m_firstPos + m_targetVec.
						pos.y = m_firstPos.y + m_firstSpeed * m_firstAngleXSin * m_time - 2000.0f * m_time * m_time;
						pos.x = m_firstPos.x + m_targetVec.x * t;
						pos.z = m_firstPos.z + m_targetVec.z * t;
						CheckAndSetPosition(pos);
					}
					break;
				case 1:
					m_time += Time.deltaTime;
					if (m_time >= m_moveTime)
					{
						// Step becomes 2, which no case handles, so the loop makes one more empty
						// pass and exits.
						++occurrenceStep_;

						CheckAndSetPosition(m_firstPos + m_targetVec);

						// Once both arcs are done, the item waits to be collected.
						phase = Phase.Wait;
					}
					else
					{
						float t =  m_time / m_moveTime;
						Vector3 pos;
						pos.y = m_firstPos.y + m_firstSpeed * m_firstAngleXSin * m_time - 2000.0f * m_time * m_time;
						pos.x = m_firstPos.x + m_targetVec.x * t;
						pos.z = m_firstPos.z + m_targetVec.z * t;
						CheckAndSetPosition(pos);
					}
					break;
			}
		}
		while (step != occurrenceStep_);
	}

	// 座標チェック
	private void CheckAndSetPosition(Vector3 pos)
	{
		// 画面左端を超えたら最大横位置に設定する
		if (pos.x < SCREEN_LEFT)
		{
			pos.x = SCREEN_LEFT;
		}

		// 画面上端を超えたら最大横位置に設定する
		if (pos.z > SCREEN_TOP)
		{
			pos.z = SCREEN_TOP;
		}

		// 画面最奥を超え無いようにする
		if (pos.z < -100.0f)
		{
			pos.z = -100.0f;
		}

		// Example: a wanted position (x below SCREEN_LEFT, y, z above SCREEN_TOP) is stored as
		// (SCREEN_LEFT, y, SCREEN_TOP); height is never clamped.
		SetPosition(pos);
	}

	/// <summary>
	/// 出現位置のセットアップ（バウンド用）
	/// </summary>
	protected void SetupTargetPosBound()
	{
		// 最初の位置と同じにしておく
		SetPosition(m_firstPos);
		// The bounce covers 30% of the first jump's horizontal distance; e.g. (100, 40, 50)
		// becomes (30, 0, 15), with a length of about 33.5.
		m_targetVec.y = 0.0f;
		m_targetVec *= BOUND_SCALE;

		// ターゲットベクトルの大きさ
		var lenght = m_targetVec.magnitude;

		if (lenght <= 0.0f)
		{
			// With no distance, a zero move time makes case 1 finish in the same frame and skips
			// the divisions below.
			m_moveTime = 0.0f;
			return;
		}

		// Cosine comes from the stored sine, which assumes a launch angle whose cosine is not
		// negative.
		var cosA = Mathf.Sqrt(1.0f - m_firstAngleXSin * m_firstAngleXSin);
		// Projectile range R = v² · 2 sinθ cosθ / g, solved for the launch speed v that covers the
		// bounce length.
		var speed = Mathf.Sqrt(GRAVITY * lenght / (2.0f * m_firstAngleXSin * cosA));

		// 目標位置に飛んでいく
		m_moveTime = lenght / (speed * cosA);

		// 1.6e+07f は吸込み時の初速度を確保するため
		m_firstSpeed = Mathf.Sqrt((lenght * lenght + (m_firstPos.y * m_firstPos.y))
			/ (m_moveTime * m_moveTime) - GRAVITY * m_firstPos.y + 1.6e+07f * (m_moveTime * m_moveTime) / 4.0f);
	}

	/// <summary>
	/// 吸い込み開始待ち処理を行う
	/// </summary>		
	protected override void PhaseCollectWait()
	{
		DefaultCollectWait();
	}

	/// <summary>
	/// 吸い込み処理を行う
	/// </summary>
	protected override float PhaseCollect()
	{
		// DefaultCollect returns collection progress t. A quartic ease keeps the item large for
		// most of the flight; e.g. t = 0.5 gives 160 - 96 × 0.0625 = 154.
		var t = DefaultCollect(4.0f);
		if(t < 1.0f)
		{
			scale_ = SCALE - (SCALE - FINAL_SCALE) * t * t * t * t;
		}
		else
		{
			scale_ = FINAL_SCALE;
		}

		// Applied every collect frame, so it needs modelData_ to still be set.
		modelData_.transform.localScale = Vector3.one * scale_;

		return t;
	}

	/// <summary>
	/// 吸い込み終了処理を行う
	/// </summary>
	protected override void PhaseCollectEnd()
	{
		// 素材は黒帯の中で消滅する音を流す
		cockpitManager.AddGimmickCount(GimmickType.Material, 1);
		// Adds one material whatever the parameters are, unlike money, which adds its accumulated
		// points.
		PlayGimmickGetSe();

		// Ending lets the manager's Update release this gimmick and drop it from its list.
		phase = Phase.End;
	}

	/// <summary>
	/// 素材の一番前であることを強制
	/// </summary>
	protected override bool IsFrontOnly()
	{
		return true;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();

		if (modelData_ != null)
		{
			// Hidden until Update has moved it to its first position, so it never shows at the
			// template's origin.
			modelData_.SetActive(false);

			// スケール調整
			scale_ = SCALE;
			modelData_.transform.localScale = Vector3.one * scale_;

			// 素材の画像を読み込む
			if (gimmickParams.Length > 0)
			{
				var gameResource = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager;

				uint assetId;
				// The first gimmick parameter is the key into the material image table; if it is
				// missing, the first entry the dictionary enumerates is used instead.
				if (!gameResource.GetGimmickData().materialImageId.TryGetValue(gimmickParams[0], out assetId))
				{
					// 見つからない場合は、最初の素材を表示するようにする
					foreach (var s in gameResource.GetGimmickData().materialImageId)
					{
						assetId = s.Value;
						break;
					}
				}
				modelData_.renderer.material.mainTexture = ResourceManager.getTexture(assetId);
			}
		}

		// ステップを戻す
		updateStep_ = 0;
		// Resetting both steps makes a reinitialised instance replay the appearance arcs and the
		// first-update reveal.
		occurrenceStep_ = 0;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();

		if (modelData_ != null)
		{
			var pos = position;
			pos.y += MATERIAL_OFFSET;
			// The model follows the base position every frame, raised by MATERIAL_OFFSET.
			modelData_.transform.localPosition = pos;

			// ２回目の更新で座標がセットされている状態になっている
			if (updateStep_ == 0)
			{
				// Shown only on the first Update, after base.Update and the line above have placed
				// it.
				modelData_.SetActive(true);
				++updateStep_;
			}
		}
	}

	/// <summary>
	/// 解放
	/// </summary>
	public override void Release()
	{
		if (modelData_ != null)
		{
			// 動的に作成されているものは消すようにする
			GameObject.Destroy(modelData_);
			// Clearing the field makes a later Release or Update skip the destroyed object.
			modelData_ = null;
		}
	}
}
