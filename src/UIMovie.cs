using UnityEngine;

/// <summary>
/// ムービーを UI として描く. 同じ GameObject の UITexture に、ムービーのマテリアルを貼る.
/// 有効な間だけ表示する. outsidePlayer が false なら同じ GameObject の CriManaPlayer の
/// マテリアルを毎フレーム使い、true なら外から渡された material をそのまま使う.
/// </summary>
public class UIMovie : MonoBehaviour
{
	// 描画に使うマテリアル (CriManaPlayer.movieMaterial)
	public Material material = null;
	// 外のプレイヤーのマテリアルを使う
	public bool outsidePlayer = false;

	void OnEnable()
	{
		UITexture texture = GetComponent<UITexture>();
		if (texture != null)
		{
			texture.enabled = true;
		}
		apply();
	}

	void OnDisable()
	{
		UITexture texture = GetComponent<UITexture>();
		if (texture != null)
		{
			texture.enabled = false;
		}
	}

	void LateUpdate()
	{
		apply();
	}

	private void apply()
	{
		if (!outsidePlayer)
		{
			CriManaPlayer player = GetComponent<CriManaPlayer>();
			if (player != null && player.movieMaterial != null)
			{
				material = player.movieMaterial;
			}
		}
		UITexture texture = GetComponent<UITexture>();
		if (texture != null && texture.material != material)
		{
			texture.material = material;
		}
	}
}
