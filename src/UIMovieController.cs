/*
 * Owns one movie object created by Sofdec2Manager, forwards prepare, play, pause, stop and status
 * calls with it, and deletes it when a new movie is created, when this component is destroyed, or
 * when playback ends if SetEndDeleteMovie(true) was called. A null movie counts as ready and
 * ended, so callers do not wait on it.
 */
using UnityEngine;

/// <summary>
/// UI から使うムービー1本分の操作. Sofdec2Manager でムービー用の板を作って再生し、
/// 表示の切り替えと終了時の削除を受け持つ. 板が作られない環境(Sofdec2Manager が null を返す)では
/// 準備済み・再生終了として振る舞う.
/// </summary>
public class UIMovieController : MonoBehaviour
{
	private GameObject m_movie = null;			// ムービーを描く板
	private bool m_endDelete = false;			// 再生が終わったら板を消す

	// ムービーを作る(前のムービーは消す)
	public void CreateMovie(Sofdec2Manager.MovieType type)
	{
		// The previous movie is deleted first, so only one exists at a time.
		DeleteMovie();
		m_movie = SystemManager.getSofdec2Manager().CreateMovie(type);
	}

	// 作ったムービーの後ろに連結する
	public void AddMovie(Sofdec2Manager.MovieType type)
	{
		// Without a created movie, nothing is appended.
		if (m_movie != null)
		{
			SystemManager.getSofdec2Manager().AddMovie(type, m_movie);
		}
	}

	public void PrepareMovie()
	{
		SystemManager.getSofdec2Manager().PrepareMovie(m_movie);
	}

	public void PlayMovie(int seekFrame)
	{
		SystemManager.getSofdec2Manager().PlayMovie(m_movie, seekFrame);
	}

	public void PauseMovie(bool pause)
	{
		SystemManager.getSofdec2Manager().PauseMovie(m_movie, pause);
	}

	public void StopMovie()
	{
		SystemManager.getSofdec2Manager().StopMovie(m_movie);
	}

	public void SetVisible(bool visible)
	{
		if (m_movie != null)
		{
			m_movie.SetActive(visible);
		}
	}

	public void SetEndDeleteMovie(bool flag)
	{
		m_endDelete = flag;
	}

	// 1フレーム目を出せる状態か
	public bool IsReady()
	{
		if (m_movie == null)
		{
			return true;
		}
		CriManaPlayer.Status status = SystemManager.getSofdec2Manager().GetStatus(m_movie);
		// Ready, Playing and PlayEnd count as ready; every other status returns false.
		return status == CriManaPlayer.Status.Ready || status == CriManaPlayer.Status.Playing || status == CriManaPlayer.Status.PlayEnd;
	}

	public bool IsPlayEnd()
	{
		if (m_movie == null)
		{
			return true;
		}
		// Playback has ended if either the manager's end flag is set or the status is PlayEnd.
		return SystemManager.getSofdec2Manager().IsPlayEnd(m_movie) || SystemManager.getSofdec2Manager().GetStatus(m_movie) == CriManaPlayer.Status.PlayEnd;
	}

	public CriManaPlayer.FrameInfo frameInfo
	{
		get { return SystemManager.getSofdec2Manager().GetFrameInfo(m_movie); }
	}

	public int GetFrame()
	{
		return (int)frameInfo.frame_no;
	}

	public uint GetTotalFrames()
	{
		return SystemManager.getSofdec2Manager().GetTotalFrame(m_movie);
	}

	void Update()
	{
		// Deleting clears m_movie, so deletion happens once and later IsReady and IsPlayEnd return
		// true.
		if (m_endDelete && m_movie != null && IsPlayEnd())
		{
			DeleteMovie();
		}
	}

	void OnDestroy()
	{
		DeleteMovie();
	}

	private void DeleteMovie()
	{
		if (m_movie != null)
		{
			// Unity's Destroy takes effect at the end of the frame; m_movie is cleared immediately
			// so no further calls use it.
			GameObject.Destroy(m_movie);
			m_movie = null;
		}
	}
}
