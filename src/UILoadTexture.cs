/*
 * SetTexture releases any previous image and requests a cached load. updateTexture, also run every
 * Update, assigns the image to the UITexture once it is loaded, and isSet_ stops repeat
 * assignments.
 */
using UnityEngine;

/// <summary>
/// ダウンロード画像を読み込んで、同じ GameObject の UITexture に貼る.
/// 読み込みが終わったフレームで貼り替え、貼り替えや破棄のときに前の画像を解放する.
/// </summary>
public class UILoadTexture : MonoBehaviour
{
	/// <summary>
	/// 0 means no image is requested.
	/// </summary>
	private uint resourceId_ = 0;		// 読み込み中・表示中の画像
	private bool isSet_ = false;		// UITexture に貼り終わった

	public void SetTexture(GameManager.eDownLoadResourceType type, int imageNo)
	{
		ResetTexture();
		resourceId_ = ResourceManager.requestLoadCache(GameManager.getDownLoadResourceName(type, imageNo), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
		updateTexture();
	}

	// 画像を外して解放する
	public void ResetTexture()
	{
		release();
		UITexture texture = GetComponent<UITexture>();
		if (texture != null)
		{
			texture.mainTexture = null;
		}
	}

	void Update()
	{
		updateTexture();
	}

	void OnDestroy()
	{
		release();
	}

	private void updateTexture()
	{
		// Waits until the requested image is loaded; this check runs each frame until the image is
		// set.
		if (resourceId_ == 0 || isSet_ || !ResourceManager.isLoaded(resourceId_))
		{
			return;
		}
		UITexture texture = GetComponent<UITexture>();
		if (texture != null)
		{
			texture.mainTexture = ResourceManager.getTexture(resourceId_);
		}
		isSet_ = true;
	}

	private void release()
	{
		if (resourceId_ != 0)
		{
			ResourceManager.release(resourceId_, true);
			resourceId_ = 0;
		}
		// isSet_ is reset so the next requested image is assigned when it loads.
		isSet_ = false;
	}
}
