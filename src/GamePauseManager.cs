// ポーズマネージャー

// UnityEngine.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カットイン演出前回避用マネージャ
/// </summary>
public class GamePauseManager : GameManagerBase
{
    /// <summary>
    /// モデルのルート
    /// </summary>
    GameObject m_modelRoot;

    /// <summary>
    /// カットインでポーズしたアニメーション類
    /// </summary>
    Animation[] m_pauseAnimations;
    ParticleSystem[] m_pauseParticles;
    Animator[] m_pauseAnimator;

    /// <summary>
    /// モデルにアクセスするクラスの管理
    /// </summary>
    List<GameManagerBase> m_pauseManagerList;

    /// <summary>
    /// コックピットマネージャー
    /// </summary>
    GameCockpitManager m_cockpitManager;

    /// <summary>
    /// ポーズ状態
    /// </summary>
    bool m_cutInPause = false;

    /// <summary>
    /// ポーズしている時間
    /// </summary>
    float m_pauseTimer;

    /// <summary>
    /// ポーズの重複防止
    /// </summary>
    int m_pauseCount;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        // Only components found under this object when CutInPause runs are frozen, so the cut-in
        // pause touches nothing outside the model root.
        m_modelRoot = GameObject.Find("GameSceneRoot/ModelRoot");

        // モデルにアクセスするクラスの登録
        m_pauseManagerList = new List<GameManagerBase>();
        // Character, gimmick and damage managers are paused and resumed in this list order through
        // their own Pause and Resume.
        m_pauseManagerList.Add(Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara));
        m_pauseManagerList.Add(Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Gimmick));
        m_pauseManagerList.Add(Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Damage));

        // The cockpit is not in the list above; it gets its own CutInPause and CutInResume calls
        // instead of Pause and Resume.
        m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
        if (m_cutInPause)
        {
            // Time accumulates only while the cut-in pause is active, and both CutInPause and
            // CutInResume reset it to 0, so GetPauseTime returns 0 once the pause has been lifted.
            m_pauseTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// ポーズしていた時間を取得
    /// </summary>
    public float GetPauseTime()
    {
        return m_pauseTimer;
    }

    /// <summary>
    /// カットイン演出のポーズ
    /// </summary>
    public void CutInPause()
    {
        // A second call while paused returns early, so the captured arrays are not overwritten and
        // CutInResume restores the same set of components.
        if (m_cutInPause)
        {
            return;
        }

        // A snapshot taken at pause time: animations, particles and animators spawned under the
        // root during the pause are neither frozen nor touched on resume.
        m_pauseAnimations = Utility.getAnimationComponentsInChildren(ref m_modelRoot, false);
        Utility.setAnimationsSpeed(ref m_pauseAnimations, 0.0f);

        m_pauseParticles = m_modelRoot.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in m_pauseParticles)
        {
            ps.playbackSpeed = 0f;
        }
        m_pauseAnimator = m_modelRoot.GetComponentsInChildren<Animator>();
        foreach (Animator anim in m_pauseAnimator)
        {
            // Puts each Animator into playback mode; CutInResume calls StopPlayback on the same
            // captured array.
            anim.StartPlayback();
        }

        foreach (GameManagerBase manager in m_pauseManagerList)
        {
            manager.Pause();
        }

        m_cockpitManager.CutInPause();

        m_cutInPause = true;
        // The counter restarts here, so Update measures time from this pause onward.
        m_pauseTimer = 0f;
    }

    /// <summary>
    /// カットイン演出のポーズを解除
    /// </summary>
    public void CutInResume()
    {
        // Resuming when not paused is a no-op, so an unmatched resume never touches null arrays.
        if (false == m_cutInPause)
        {
            return;
        }

        // Speed is set back to 1.0 whatever it was before the pause, and the array is dropped so
        // the next pause takes a fresh snapshot.
        Utility.setAnimationsSpeed(ref m_pauseAnimations, 1.0f);
        m_pauseAnimations = null;

        foreach (ParticleSystem ps in m_pauseParticles)
        {
            // The bool cast is Unity's existence check, so particle systems destroyed during the
            // pause are skipped.
            if ((bool)ps)
            {
                ps.playbackSpeed = 1f;
            }
        }
        m_pauseParticles = null;
        foreach (Animator anim in m_pauseAnimator)
        {
            if ((bool)anim)
            {
                anim.StopPlayback();
            }
        }
        m_pauseAnimator = null;

        foreach (GameManagerBase manager in m_pauseManagerList)
        {
            manager.Resume();
        }

        m_cockpitManager.CutInResume();

        m_cutInPause = false;
        m_pauseTimer = 0f;
    }

    /// <summary>
    /// カットイン演出のポーズ
    /// 同時に呼ばれる場合を考慮してカウントでやる
    /// </summary>
    public void CutInPauseCount()
    {
        // Only the first caller actually pauses. For example, two overlapping cut-ins: the first
        // call pauses with the count 0→1, and the second only raises it to 2.
        if (0 >= m_pauseCount)
        {
            CutInPause();
        }

        m_pauseCount++;
    }

    /// <summary>
    /// カットイン演出のポーズを解除
    /// 同時に呼ばれる場合を考慮してカウントでやる
    /// カウントが0ならポーズを解除する
    /// </summary>
    public void CutInResumeCount()
    {
        // Continuing the example, the first resume drops the count 2→1 and nothing happens; the
        // second drops it to 0 and the pause is lifted. Calling CutInPause or CutInResume directly
        // bypasses this count.
        m_pauseCount--;

        if (0 >= m_pauseCount)
        {
            CutInResume();
        }
    }

    /// <summary>
    /// カットイン演出ポーズ中か？
    /// </summary>
    public bool IsCutInPause()
    {
        return m_cutInPause;
    }
};
