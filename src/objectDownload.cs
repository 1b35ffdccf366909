/*
 * Shows a download progress screen. initialize hides it. beginDownload shows it, sets the Wi-Fi
 * text, picks a tip and draws the gauge. While it is shown, each update advances the tip timer and
 * redraws the gauge from ResourceManager's static byte counters. isEnd reads ResourceManager's
 * state whether or not the screen is shown; endDownload only hides the screen.
 */
using UnityEngine;

/// <summary>
/// ダウンロード画面. ダウンロード中だけ表示し、進み具合のゲージと割合、Wi-Fi の案内、TIPS を出す.
/// </summary>
public class objectDownload : Base2DObject
{
	/// <summary>
	/// TIPS を切り替える間隔
	/// </summary>
	private const float TIPS_TIME = 5.0f;

	private bool	m_bActive = false;		// 表示中
	/// <summary>
	/// Reset by changeTips, so every new tip, including the first one from beginDownload, gets the
	/// full TIPS_TIME.
	/// </summary>
	private float	m_TipsTime = 0.0f;		// 今の TIPS を表示している時間

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public objectDownload(string in_UseObjectName)
	{
		// 使用するオブジェクトの名称の設定を行う
		setUsedGameObjectName(in_UseObjectName);
	}

	/// <summary>
	/// 初期化. beginDownload まで表示しない
	/// </summary>
	public override void initialize()
	{
		setupManageObjects(DefineUi.szUi02ObjectName);
		setActiveFlag(false);
	}

	/// <summary>
	/// ダウンロード表示開始
	/// </summary>
	public void beginDownload()
	{
		m_bActive = true;
		setActiveFlag(true);
		setText(EUi02Object.WifiText, SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, (int)systemMessage.ELabels.DL_WIFI_TEXT));
		changeTips();
		updateGage();
	}

	/// <summary>
	/// ダウンロード表示終了
	/// </summary>
	public void endDownload()
	{
		if (!m_bActive)
		{
			// A repeated call returns here without touching the UI.
			return;
		}
		m_bActive = false;
		setActiveFlag(false);
	}

	/// <summary>
	/// ダウンロードが終わったか
	/// </summary>
	public bool isEnd()
	{
		return ResourceManager.eDownloadState == ResourceManager.EDownloadState.NONE;
	}

	public override void update()
	{
		if (!m_bActive)
		{
			return;
		}
		m_TipsTime += Time.deltaTime;
		if (m_TipsTime >= TIPS_TIME)
		{
			changeTips();
		}
		updateGage();
	}

	/// <summary>
	/// ゲージと割合の表示. 済んだファイルのバイト数と転送中のバイト数を、要求した総バイト数で割る
	/// </summary>
	private void updateGage()
	{
		float rate = 0.0f;
		// When no bytes are requested, the rate stays 0, which also avoids dividing by zero.
		if (ResourceManager.lDownLoadRequestByte > 0)
		{
			// Example: 30 bytes finished plus 5 in transfer out of 70 requested gives 0.5; casting
			// first avoids integer division.
			rate = (float)(ResourceManager.lDownLoadByte + ResourceManager.lNowDownLoadByte) / (float)ResourceManager.lDownLoadRequestByte;
		}
		// The clamp keeps counters that exceed the request from pushing the gauge past full.
		rate = Mathf.Clamp(rate, 0.0f, 1.0f);

		GameObject gage = getManageGameObject((int)EUi02Object.GageColor);
		UISprite sprite = (gage != null) ? gage.GetComponent<UISprite>() : null;
		if (sprite != null)
		{
			sprite.fillAmount = rate;
		}
		// The cast truncates, so 99.9% shows as 99 until the rate reaches 1.
		setText(EUi02Object.Percentage, SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, (int)systemMessage.ELabels.DOWNLOAD_PERCENT, (int)(rate * 100.0f)));
	}

	/// <summary>
	/// TIPS 切り替え. tips_begin と tips_end の間から選ぶ
	/// </summary>
	private void changeTips()
	{
		m_TipsTime = 0.0f;
		// The int overload of Random.Range excludes its maximum and the minimum is begin + 1, so
		// both marker labels are left out.
		int messageID = Random.Range((int)systemMessage.ELabels.tips_begin + 1, (int)systemMessage.ELabels.tips_end);
		setText(EUi02Object.TextBody, SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, messageID));
	}

	private void setText(EUi02Object obj, string text)
	{
		GameObject label = getManageGameObject((int)obj);
		UILabel uiLabel = (label != null) ? label.GetComponent<UILabel>() : null;
		if (uiLabel != null)
		{
			uiLabel.text = text;
		}
	}
}
