/*
 * Plays one background music clip at a time from a GameObject's AudioSource, fading it in on Play
 * and out on Stop. Play and Stop only set the fade fields, and Update turns them into a volume
 * each frame. That volume is the master volume from setVolume scaled by the clip's own volume.
 * After a fade-out, Update stops the clip and destroys its object.
 */
using UnityEngine;

////////////////////BGM///////////////////

public class SoundBgm : MonoBehaviour
{
    private GameObject m_obj;
    private AudioSource m_Audio;
    private float m_fTime;
    private float m_fTotalTime;
    /// <summary>
    /// 0 means no fade, 1 means a fade-in started by Play, and 2 means a fade-out started by Stop
    /// that ends by destroying the clip object.
    /// </summary>
    private int m_iFade;

    private float m_fVolume;
    /// <summary>
    /// The AudioSource's own volume, read when Play starts, so the master volume scales it rather
    /// than replacing it.
    /// </summary>
    private float m_fVolume2;

    public void Awake()
    {
        m_fVolume = 1;
    }

    public void Update()
    {
        if (m_Audio != null && m_iFade > 0)
        {
            // rate falls from 1 toward 0 as m_fTime counts down. For a 2 second fade-in, after 1
            // second rate is 0.5, so the volume is half of m_fVolume times m_fVolume2. A zero
            // total time gives rate 0, so the fade ends on the first frame.
            float rate = m_fTotalTime > 0 ? m_fTime / m_fTotalTime : 0;
            float fVolume = m_fVolume * m_fVolume2;
            if (m_iFade == 1)
            {
                fVolume *= 1 - rate;
            }
            else
            {
                fVolume *= rate;
            }

            m_Audio.volume = fVolume;

            m_fTime -= Time.deltaTime;

            if (m_fTime < 0)
            {
                m_fTime = 0;
            }
            if (rate <= 0)
            {
                if (m_iFade == 2)
                {
                    m_Audio.Stop();
                    if (m_obj) { Utility.DestroyImmediate(m_obj); }
                }

                m_iFade = 0;
            }
        }
    }

    public void Play(GameObject bgmObj, float fTime, bool bLoop)
    {
        if (bgmObj == null)
        {
            return;
        }

        if (m_obj != null)
        {
            if (m_obj.name == bgmObj.name)
            {
                if (!m_Audio.isPlaying)
                {
                    m_Audio.Play();
                }

                return;
            }
            else
            {
                if (m_Audio != null)
                {
                    m_Audio.Stop();
                }
                if (m_obj) { Utility.DestroyImmediate(m_obj); }
                m_obj = null;
                m_Audio = null;
            }
        }

        m_obj = bgmObj;
        m_Audio = bgmObj.GetComponent<AudioSource>();

        m_Audio.Play();

        // Read before the volume is zeroed, so the fade-in knows the clip's full level.
        m_fVolume2 = m_Audio.volume;

        if (fTime > 0)
        {
            m_Audio.volume = 0;
        }
        m_fTime = fTime;

        m_fTotalTime = m_fTime;

        m_iFade = 1;

    }

    public void Play(bool bLoop)
    {
        if (m_Audio == null)
        {
            return;
        }

        m_Audio.Play();
        m_Audio.loop = bLoop;

        m_fTime = 0;

        m_fTotalTime = 0;

        m_iFade = 0;
    }

    public void Stop(float fTime)
    {
        m_fTime = fTime;

        m_fTotalTime = m_fTime;

        m_iFade = 2;
    }

    public void Pause()
    {
        if (m_Audio == null)
        {
            return;
        }

        m_Audio.Pause();
    }

    public bool isEnd()
    {
        if (m_Audio == null)
        {
            return false;
        }

        return !m_Audio.isPlaying;
    }

    public  bool isPlaying()
    {
        if (m_Audio == null)
        {
            return false;
        }

        return m_Audio.isPlaying;
    }

    public void setVolume(float fVolume)
    {
        m_fVolume = fVolume;

        if (m_iFade <= 0)
        {
            if (m_Audio == null)
            {
                return;
            }

            m_Audio.volume = fVolume * m_fVolume2;
        }
    }
}
