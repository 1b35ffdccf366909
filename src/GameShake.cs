/*
 * Shakes the battle scene by moving three roots found by path (characters, effects and stage) to
 * random offsets around the positions they had when the shake began. Init must run before any
 * ShakeStart, since it creates the arrays and looks up the objects. Each ShakeStart overload picks
 * a scale and either a timed or a looping mode, then hands off to LocalShakeStart. Update then
 * calls LocalShakeUpdate every frame until the timer runs out or ShakeEnd is called, and
 * LocalShakeEnd puts every root back. m_shakeType is the state all of these share, with None
 * meaning idle.
 */
using UnityEngine;
using System;


public class GameShake : GameObj
{
    private enum ShakeObject
    {
        Chara = 0,
        Effect,
        Stage,
        Max,
    }

    public enum ShakeScaleType
    {
        Low = 0,
        High,
        Free,
    }

    private enum ShakeType
    {
        None = 0,
        Timer,      // 指定時間揺らし
        Loop,       // ループ揺らし
    }

    private GameObject[]    m_shakeList;
    private Vector3[]       m_shakeStartPos;
    /// <summary>
    /// Current amplitude in local units; it is also the scale used when a ScaleType overload is
    /// given Free.
    /// </summary>
    private float           m_shakeScale = 10.0f;
    private float           m_shakeSpaceTimer = 0.0f;   // 揺れの間隔
    private float           m_shakeWaitTimer = 0.0f;    // 待ち時間
    private ShakeType       m_shakeType = ShakeType.None;
    private ShakeScaleType  m_shakeScaleType = ShakeScaleType.Low;

    static public float shakeScaleLow
    {
        get { return 10.0f; }
    }

    static public float shakeScaleHigh
    {
        get { return 30.0f; }
    }


    //!< 初期化処理
    public override void Init()
    {
        // GameObject.Find returns null for a missing path. Such slots are skipped by every loop
        // below through Unity's object-to-bool check.
        m_shakeList = new GameObject[(int)ShakeObject.Max];
        m_shakeStartPos = new Vector3[(int)ShakeObject.Max];

        // ゲームオブジェクト取得
        m_shakeList[(int)ShakeObject.Chara] = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/ObjRoot/CharaRoot");
        m_shakeList[(int)ShakeObject.Effect] = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/ObjRoot/EffectRoot");
        m_shakeList[(int)ShakeObject.Stage] = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/ObjRoot/StageRoot");
    }

    //!< 更新
    public override void Update()
    {
        switch (m_shakeType)
        {
            case ShakeType.None:
                break;

            case ShakeType.Timer:
                // m_waitTimer counts the timed shake down. Once it is zero or below at the start
                // of a frame, ShakeEnd restores the positions, so the last offset stays for one
                // frame after time runs out.
                if (m_waitTimer > 0.0f)
                {
                    m_waitTimer -= Time.deltaTime;  // ここで引いてEndに書き換え
                    LocalShakeUpdate();
                }
                else
                {
                    ShakeEnd();
                }
                break;

            // Loop mode has no timer and keeps shaking until ShakeEnd is called.
            case ShakeType.Loop:
                LocalShakeUpdate();
                break;
        }
    }

    // 自由指定揺らし処理
    public void ShakeStart(float shakeScale, float time, float space)
    {
        m_shakeScaleType = ShakeScaleType.Free;
        m_waitTimer = time;
        LocalShakeStart(ShakeType.Timer, shakeScale, space);
    }

    // 選択指定揺らし処理
    public void ShakeStart(GameShake.ShakeScaleType shakeScaleType, float time, float space)
    {
        m_shakeScaleType = shakeScaleType;
        // Free leaves scaleMax at the current m_shakeScale, so after SetShakeScale(20) a Free
        // start shakes with 20.
        float scaleMax = m_shakeScale;

        if (m_shakeScaleType == ShakeScaleType.Low)
        {
            scaleMax = GameShake.shakeScaleLow;
        }
        else if (m_shakeScaleType == ShakeScaleType.High)
        {
            scaleMax = GameShake.shakeScaleHigh;
        }

        m_waitTimer = time;

        LocalShakeStart(ShakeType.Timer, scaleMax, space);
    }

    // 自由指定ループ揺らし処理
    public void ShakeStart(float shakeScale, float space)
    {
        m_shakeScaleType = ShakeScaleType.Free;
        LocalShakeStart(ShakeType.Loop, shakeScale, space);
    }
    
    
    // 選択指定ループ揺らし処理
    public void ShakeStart(GameShake.ShakeScaleType shakeScaleType, float space)
    {
        m_shakeScaleType = shakeScaleType;
        float scaleMax = m_shakeScale;

        if (m_shakeScaleType == ShakeScaleType.Low)
        {
            scaleMax = GameShake.shakeScaleLow;
        }
        else if (m_shakeScaleType == ShakeScaleType.High)
        {
            scaleMax = GameShake.shakeScaleHigh;
        }

        LocalShakeStart(ShakeType.Loop, scaleMax, space);
    }

    // 揺らし終了
    public void ShakeEnd()
    {
        LocalShakeEnd();
    }

    // 揺れているかフラグ取得
    public bool IsShake()
    {
        return m_shakeType != ShakeType.None;
    }
   
    // 揺れ具合取得
    public float GetShakeScale()
    {
        return m_shakeScale;
    }

    // 揺れ具合指定
    public void SetShakeScale(float shakeScale)
    {
        m_shakeScale = shakeScale;
    }

    // ScaleType取得
    public ShakeScaleType GetShakeScaleType()
    {
        return m_shakeScaleType;
    }

    //!< 揺れ開始処理
    private void LocalShakeStart(ShakeType shakeType, float shakeScale, float space)
    {
        // Positions are captured only when idle. Restarting during a shake therefore keeps the
        // true rest positions instead of displaced ones, and LocalShakeEnd still returns the
        // objects to where they began.
        if (!IsShake())
        {
            // 揺らしに使うものの座標を保持する。
            for (int i = 0; i < (int)ShakeObject.Max; i++)
            {
                if (m_shakeList[i])
                {
                    m_shakeStartPos[i] = m_shakeList[i].transform.localPosition;
                }
            }
        }

        m_shakeScale = shakeScale;
        m_shakeType = shakeType;
        m_shakeSpaceTimer = space;

        // Reset so the first offset is applied only after space seconds have passed.
        m_shakeWaitTimer = 0.0f;
    }

    //!< 揺れ更新処理
    private void LocalShakeUpdate()
    {
        m_shakeWaitTimer += Time.deltaTime;

        // New offsets are drawn only once per space interval. With space 0.05 at 60 fps a new
        // offset appears about every third frame, and with space 0 one appears every frame.
        if (m_shakeWaitTimer >= m_shakeSpaceTimer)
        {
            m_shakeWaitTimer = 0.0f;
        }
        else
        {
            return;
        }
        // The float overload of Random.Range includes both ends, so each axis moves by up to plus
        // or minus m_shakeScale.
        float addShakeX = UnityEngine.Random.Range(-m_shakeScale, m_shakeScale);
        float addShakeY = UnityEngine.Random.Range(-m_shakeScale, m_shakeScale);

        Vector3 addShake = new Vector3(addShakeX, addShakeY, 0.0f);

        for (int i = 0; i < (int)ShakeObject.Max; i++)
        {
            if (m_shakeList[i])
            {
                // Stageは縦方向のみ揺らす
                if (i == (int)ShakeObject.Stage)
                {
                    Vector3 newShake = new Vector3(0.0f, addShake.y, 0.0f);
                    m_shakeList[i].transform.localPosition = m_shakeStartPos[i] + newShake;
                }
                else
                {
                    // Offsets are added to the stored start position, not the current one, so they
                    // never build up into drift.
                    m_shakeList[i].transform.localPosition = m_shakeStartPos[i] + addShake;
                }
            }
        }
    }

    //!< 揺らし終了処理
    private void LocalShakeEnd()
    {
        // 元の座標に揺らしてたものを戻す
        for (int i = 0; i < (int)ShakeObject.Max; i++)
        {
            if (m_shakeList[i])
            {
                m_shakeList[i].transform.localPosition = m_shakeStartPos[i];
            }
        }
        // Setting None makes IsShake false and lets the next start capture fresh positions.
        m_shakeType = ShakeType.None;
    }

}
