/*
 * Lays out the transforms in chara around an ellipse as a rotating carousel, lets the player drag
 * it, then snaps it to an evenly spaced slot. Update recomputes position, scale, grey tone and
 * widget depth from the AnimationCurves only when charaCount or rot has changed, and hides
 * characters beyond charaCount. When updateRotate is set, UpdateRotate reads touch input and
 * writes rot directly. After release it eases rot toward the slot chosen with getLen. rot is the
 * shared state: UpdateRotate changes it and the next Update lays the characters out from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileCharacter : MonoBehaviour
{
	public const int CHARA_COUNT_MAX = 4;						/// キャラの数

	private const float DEFAULT_DELTA = 60f;					/// デフォルトデルタタイム
	private const float MODEL_ROTATE_DECELERATE_TIME = 1.25f;	/// モデルの回転スピード減速率
	private const float FLICK_DECISION_SPEED = 0.1f;			/// 回転した先を決定する速度
	private const float SPEED_CORRECTION_RATE = 0.5f;			/// 速度調整レート
	private const float TARGET_SPEED_RATE = 0.1f;				/// 目標到達速度レート
	
	private const float TOUCH_TOP    = 303f;					/// タッチ範囲上限
	private const float TOUCH_BOTTOM = -53f;					/// タッチ範囲下限
	
	private const float ROTATE_END_ANGLE = 0.0001f;				/// 回転終了角度

	//-------------------------------------------------------------
	// member

	public Vector2 posScale = new Vector2(220f, -55f);		/// キャラクター位置情報倍率
	/// <summary>
	/// posScale.x scales the sine and posScale.y the cosine of the curve angle, then offset is
	/// added; with the default negative y, curve angle 0 lies below the offset.
	/// </summary>
	public Vector2 offset = new Vector2(0f, -10f);			/// キャラクター位置オフセット
	/// <summary>
	/// Added to rot before layout, so rot 0 with the default 5 places character 0 at curve time
	/// 5/360.
	/// </summary>
	public float firstAngle = 5f;							/// 初期角度
	public float rot = 0;									/// 回転角度

	/// <summary>
	/// Cut down to chara.Count when the layout is recomputed; it is also the number of evenly
	/// spaced snap slots.
	/// </summary>
	public int charaCount = CHARA_COUNT_MAX;				/// 表示キャラの数

	public AnimationCurve angle = defaultAngle;				/// 半径移動用角度
	public AnimationCurve scale = defaultScale;				/// 拡大率
	/// <summary>
	/// Used as the r, g and b of every widget colour, so the default dims characters to about 0.85
	/// near mid-time.
	/// </summary>
	public AnimationCurve tone = defaultTone;				/// 濃淡
	/// <summary>
	/// Only the order of depth plus addDepth matters, because Update renumbers the sorted widgets
	/// from 100.
	/// </summary>
	public AnimationCurve depth = defaultDepth;				/// 深度

	public List<CharaData> chara = new List<CharaData>(CHARA_COUNT_MAX);	/// 管理するキャラ情報

	private List<DepthObject> depthList_ = new List<DepthObject>();		/// Depth調整リスト
	
	/// <summary>
	/// These start at values that differ from the public fields, so the first Update always lays
	/// out.
	/// </summary>
	private int oldCharaCount_ = -1;		/// 表示キャラの数
	private float oldRot_ = float.MaxValue;	/// 回転角度

	private bool updateRotate_;							// 回転情報フラグ
	
	/// <summary>
	/// UpdateRotate runs only while this is true; otherwise only direct writes to rot move the
	/// carousel.
	/// </summary>
	public  bool updateRotate 	{ get { return updateRotate_; } set { updateRotate_ = value; } }		//回転情報フラグ

	private float modelRotateRate = 0;		/// モデル回転値
	
	private float fRotateSpeed_;			/// キャラの回転スピード
	/// <summary>
	/// Drag speed at release; beyond ±FLICK_DECISION_SPEED its sign makes getLen prefer slots in
	/// the fling direction.
	/// </summary>
	private float fTargetVec_;				/// 回転ベクトル
	private bool  bAutoRotate_;				/// 自動回転

	private bool bInputTouchEnable=false;	/// タッチ入力を有効にしているか

	/// キャラ画像情報のデータ
	[System.Serializable]
	public class WidgetData
	{
		/// 対象のウィジェット
		public UIWidget widget;

		/// 階層情報
		public int addDepth;
	}

	/// キャラ情報のデータ
	[System.Serializable]
	public class CharaData
	{
		/// キャラ要素
		public Transform transform;

		/// 画像情報
		public List<WidgetData> widgets = new List<WidgetData>();
	}

	//-------------------------------------------------------------
	// static member

	// 半径移動用角度
	private static AnimationCurve defaultAngle
	{
		get
		{
			return new AnimationCurve(
				new Keyframe(0, 1, 0, 360),
				new Keyframe(0.292f, 76.31f, 358.8f, 358.8f),
				new Keyframe(0.475f, 191.1f, 358.5f, 358.5f),
				new Keyframe(0.751f, 289.6f, 359, 359),
				new Keyframe(1, 360, 360, 0)
				);
		}
	}

	// 拡大率
	private static AnimationCurve defaultScale
	{
		get
		{
			return new AnimationCurve(
				new Keyframe(0, 1.804f, 0, 0),
				new Keyframe(0.241f, 1.324f, -1.735f, -1.735f),
				new Keyframe(0.54f, 1.005f, 0.245f, 0.245f),
				new Keyframe(0.733f, 1.212f, 1.932f, 1.932f),
				new Keyframe(1, 1.804f, 0, 0)
				);
		}
	}

	// 濃淡
	private static AnimationCurve defaultTone
	{
		get
		{
			return new AnimationCurve(
				new Keyframe(0, 1, 0, 0),
				new Keyframe(0.258f, 0.937f, -0.7f, -0.7f),
				new Keyframe(0.5f, 0.849f, 0, 0),
				new Keyframe(0.719f, 0.935f, 0.7f, 0.7f),
				new Keyframe(1, 1, 0, 0)
				);
		}
	}
	
	// 深度
	private static AnimationCurve defaultDepth
	{
		get
		{
			return new AnimationCurve(
				new Keyframe(0, 35),
				new Keyframe(0.5f, 5),
				new Keyframe(1, 35)
				);
		}
	}

	//-------------------------------------------------------------
	// func

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// キャラが設定されていないを回避
		if (chara == null)
		{
			return;
		}

		// 位置情報の更新判定
		if (oldCharaCount_ != charaCount || oldRot_ != rot)
		{
			// Stored before clamping and wrapping, so writing charaCount or rot is how a caller
			// requests a new layout.
			oldCharaCount_ = charaCount;
			oldRot_ = rot;
			
			// 表示するキャラ数が登録数を超えていたら調整
			if (charaCount > chara.Count)
			{
				charaCount = chara.Count;
			}

			// 回転の角度を範囲内に納める
			if (rot < 0)
			{
				// Negative angles wrap upward: -90 gives 270, and -360 gives 360, which the next
				// check leaves as is.
				rot = 360f - (-rot % 360);
			}
			if (rot > 360)
			{
				rot = rot % 360;
			}

			float workRot = rot + firstAngle;

			// 回転の角度を範囲内に納める
			if (workRot < 0)
			{
				workRot = 360f - (-workRot % 360);
			}
			if (workRot > 360)
			{
				workRot %= 360;
			}
			
			for (int i = 0; i < charaCount; i++)
			{
				// 描画を開始
				if (!chara[i].transform.gameObject.activeSelf)
				{
					chara[i].transform.gameObject.SetActive(true);
				}

				//-----------------------------------------
				// キャラクターの描画開始
				// キャラ情報の更新
				
				// 位置情報の設定
				float time = ((float)i / charaCount) + (workRot / 360f);
				// Character i is offset by i/charaCount of the curve: charaCount 4, i 1 and
				// workRot 95 give 0.25 + 0.264 = 0.514; values over 1 wrap back by one.
				if (time > 1)
				{
					time -= 1;
				}
				float radian = angle.Evaluate(time) * Mathf.PI * 2f / 360f;
				float sin = Mathf.Sin(radian);
				float cos = Mathf.Cos(radian);
				// With the defaults, time 0 gives a curve angle of 1 degree and a position of
				// about (3.8, -65).
				chara[i].transform.localPosition = new Vector3((sin * posScale.x) + offset.x, (cos * posScale.y) + offset.y, 0);
				
				// 縮小拡大の設定
				float scale_ = scale.Evaluate(time);
				chara[i].transform.localScale = new Vector3(scale_, scale_, scale_);
				
				// 濃淡の設定
				float tone_= tone.Evaluate(time);
				
				// 深度の設定
				int depth_ = (int)depth.Evaluate(time);
				
				foreach (WidgetData data in chara[i].widgets)
				{
					// 画像の濃淡を作成
					data.widget.color = new Color(tone_, tone_, tone_);

					// 画像の深度を作成
					depthList_.Add(new DepthObject(data.widget, depth_ + data.addDepth));
				}
			}
			
			// 深度の逆転を考慮したUpdate
			depthList_.Sort((l, r) => {
				// Ascending, so the lowest curve depth gets the lowest final depth; List.Sort is
				// not stable, so equal keys may come out in any order.
				return l.depth.CompareTo(r.depth);
			});
			for (int i = 0; i < depthList_.Count; i++)
			{
				// Keys 5, 6 and 35 become 100, 101 and 102: widgets get consecutive depths in
				// sorted order.
				depthList_[i].widget.depth = 100 + i;
			}
			depthList_.Clear();
			
			// 非表示にするキャラを非表示
			for (int i = charaCount; i < chara.Count; i++)
			{
				// 描画を停止
				if (chara[i].transform.gameObject.activeSelf)
				{
					chara[i].transform.gameObject.SetActive(false);
				}
			}
		}
		
		// 回転しているなら更新
		if (updateRotate_ && charaCount > 0)
		{
			// This runs after layout, so any change it makes to rot shows on the next frame.
			UpdateRotate();
		}
	}

	/// <summary>
	/// キャラ指定
	/// </summary>
	/// <param name="index"></param>
	public void SetTarget(int index)
	{
		float angle = 360f / charaCount;
		// charaCount 4 and index 1 give rot -90, which Update lays out as 270.
		rot = -angle * index;
		fRotateSpeed_ = 0f;
	}

	/// モデル回転値
	float MODEL_ROTATE_RATE {
		get
		{
			// Computed on first use and cached, so later changes to posScale are not picked up.
			if (modelRotateRate == 0)
			{
				// モデル移動計算時になぜ円周公式を使わないのかというと、
				// 半円ずつならまだいいのだが1/4円ずつの場合、公式の計算がどうやっても収束点が導けなかったのでやむなくラマニュジャン円周を使っている。
				
				float a = Mathf.Abs(posScale.x);
				float b = Mathf.Abs(posScale.y);
				float h = 3 * (a - b) / (a + b);
				// Perimeter estimate from the two radii; for 220 and 55, h is 1.8 and the result
				// is about 1108.
				float circumference = Mathf.PI * (a + b) * (1 + ((h * h) / (10 + Mathf.Sqrt(4 - h))));
				// Degrees of rotation per unit of horizontal drag, about 0.325 with the defaults;
				// negated when both radii share a sign.
				modelRotateRate = 360 / circumference;
				if (posScale.x * posScale.y > 0)
				{
					modelRotateRate = -modelRotateRate;
				}
			}
			return modelRotateRate;
		}
	}

	/// <summary>
	/// 回転の更新処理
	/// </summary>
	void UpdateRotate()
	{
		// The do/while(false) lets break skip the rest of the input handling and go straight to
		// auto-correction.
		do{
			InputManager		inputMan	= SystemManager.getInputManager();
			
			if( inputMan != null )
			{
				//何もさわってないかぁ↓↓↓
				if( bInputTouchEnable == false )
				{
					//新たにタッチを始めたのは・・・
					if( inputMan.isTouchStart() )
					{
						Vector2	touchSt	= inputMan.getTouchPositionRate();
						
						//UIカメラのサイズで作業しちゃる↓↓↓
						touchSt.x	-= SystemManager.getScreenWidth()*0.5f;
						touchSt.y	-= SystemManager.getScreenHeight()*0.5f;
						
						touchSt.y	= -(touchSt.y);
						
						// The band limits scale with the UI screen scale; a touch starting outside
						// the band is ignored and any running correction continues.
						float	topRange	= TOUCH_TOP		*SystemManager.GetUiSceneScreenScale();
						float	bottomRange	= TOUCH_BOTTOM	*SystemManager.GetUiSceneScreenScale();
						//範囲内のターン↓↓↓
						if( ( bottomRange <= touchSt.y )&&( touchSt.y <= topRange ) )
						{
							bInputTouchEnable	= true;		//タッチ入力開始ーーー
							
							bAutoRotate_ = false;
						}else{
							break;
						}
					}
				}else{
					
					if( inputMan.isTouchDelta() )
					{
						Vector2		deltaPos	= inputMan.getTouchDeltaPositionRate();
						// Drag moves rot directly; the step is also kept as speed and as fling
						// direction for the release.
						rot				+= deltaPos.x * MODEL_ROTATE_RATE;
						fRotateSpeed_	 = deltaPos.x * MODEL_ROTATE_RATE;
						fTargetVec_		 = fRotateSpeed_;
						bAutoRotate_ = false;
						
					}else{
						//ここまで来たらタッチ入力終了っぽい↓↓↓
						bInputTouchEnable	= false;		//タッチ終了
						
						//入力終了したので自動で補正していい
						bAutoRotate_ = true;					
					}
				}
			}else{
				break;
			}
		}
		while(false);
	
	
		// 自動回転
		if (bAutoRotate_)
		{
			//---------------------------------------
			//	補正方向と終了位置の取得
			
			// 補正角度と補正角度のターゲットを決定
			float len, target;
			// Starts from 0 or 360, whichever is nearer by absolute difference, then tests the
			// slots at multiples of 360/charaCount.
			if (Mathf.Abs(rot) < Mathf.Abs(360f - rot))
			{
				target = 0;
			}
			else
			{
				target = 360;
			}
			len = getLen(target);
			
			// 等分数分の角度を求める
			float interval = 360f / charaCount;
			
			for (int i = 1; i < charaCount; i++)
			{
				float targetAngle = i * interval;
				float chLen = getLen(targetAngle);
				// Keeps the smallest distance: with charaCount 4 and rot 100, no fling picks 90
				// (distance 10); fTargetVec_ 0.5 gives 90 a distance of 350 and 180 one of 80, so
				// 180 wins.
				if (chLen < len)
				{
					len = chLen;
					target = targetAngle;
				}
			}
			
			//---------------------------------------
			//	補正
			
			// 停止するまで補正する
			if (fRotateSpeed_ != 0f || len >= ROTATE_END_ANGLE)
			{
				// 補正速度の減衰
				fRotateSpeed_ /= MODEL_ROTATE_DECELERATE_TIME * Time.deltaTime * DEFAULT_DELTA;
				
				// 補正補間
				float angle = (target - rot) * TARGET_SPEED_RATE;
				
				// 速度調整
				fRotateSpeed_ += (angle - fRotateSpeed_) * SPEED_CORRECTION_RATE;
				
				// 補正回転
				rot += fRotateSpeed_ * Time.deltaTime * DEFAULT_DELTA;
				
				// 補正角度がほぼ0になったか?
				if (fRotateSpeed_ <= ROTATE_END_ANGLE && fRotateSpeed_ >= -ROTATE_END_ANGLE)
				{
					// Each frame the speed is divided by 1.25*deltaTime*60, pulled halfway toward
					// 10% of the remaining angle and added to rot; at 60 fps from rot 100 toward
					// 90 with speed 0, speed becomes -0.5 and rot 99.5. Correction ends once the
					// speed is within ±ROTATE_END_ANGLE.
					bAutoRotate_ = false; // 回転補正処理終了
				}
			}
		}
	}

	/// <summary>
	/// 判定されると考えられるアングルと現在向いている位置との距離を返す
	/// </summary>
	/// <param name="angle"></param>
	/// <returns></returns>
	float getLen(float angle)
	{
		float len;
		// A clear fling measures only in its own direction, adding 360 to negative results:
		// backward uses rot minus angle, forward uses angle minus rot.
		if (fTargetVec_ < -FLICK_DECISION_SPEED)
		{
			len = -(angle - rot);
			if (len < 0)	len += 360;
		}
		else if (fTargetVec_ > FLICK_DECISION_SPEED)
		{
			len =  angle - rot;
			if (len < 0)	len += 360;
		}
		else
		{
			len = Mathf.Abs(angle - rot);
		}
		return len;
	}

/// <summary>
/// Pairs a widget with its unsorted depth key for one layout pass.
/// </summary>
private class DepthObject
{
	public UIWidget widget;
	public int depth;
	
	public DepthObject(UIWidget widget, int depth)
	{
		this.widget = widget;
		this.depth = depth;
	}
}}
