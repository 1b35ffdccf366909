/*
 * A 3D model object that requests a local prefab by name in _initialize and, in _update, once the
 * request reaches OPEN, instantiates it under a new "3DObj" container parented to the root. After
 * setup it binds the Animation named earlier and reapplies pause. Each update it starts a queued
 * next animation when the current one stops, or when a ClampForever clip passes its length.
 * Animations are played by index through a name table, with an optional texture offset swap on a
 * face joint's material. Joints are looked up below a chosen joint root; _release returns the
 * resource.
 */
using System.Runtime.InteropServices;
using UnityEngine;
public class Base3DObject : BaseObject
{
	protected string szObjResourceName_;		//読み込みモデルの名前
	protected uint 	iObjResourceId_;			//読み込みモデルのリソースナンバー
	protected bool	bSetupObj_;					//モデルのセットアップフラグ

	protected string szJointObjectName_;		//指定したオブジェクトの下にあるジョイント等
	protected GameObject pUsedJointObj_;	//指定したオブジェクトの下にあるジョイント等のオブジェクト(既にシーンに登録しているものにもジョイントが設定されている場合に使用する)
	protected string[] szJointNames_;			//ジョイント名
	protected GameObject[] pJoints_;			//ジョイントオブジェクト
	protected string[] szAnimNames_;			//アニメーションの名前
	protected Vector2[] faceOffsets_;			//テクスチャパラパラするのに必要なオフセット情報
	protected int[] faceOffsetIndexs_;			//テクスチャオフセット情報を使用するのに必要なインデックスリスト
	protected string faceJointName_;			//テクスチャパラパラするのに必要なオブジェクト名
	protected int faceMaterialIndex_;			//テクスチャパラパラするのに必要なマテリアルインデックス
	protected float nextAnimFade_;				//次に再生するアニメーションに必要なフェード情報
	protected int nextAnimIndex_;				//次に再生するアニメーションに必要なインデックス
	protected float nextAnimSpeed_;				//次に再生するアニメーションに必要な再生速度情報
	protected WrapMode nextAnimMode_;			//次に再生するアニメーションに必要なモード情報
	protected string szNowAnimName_;			//現在のアニメーション名
	protected GameObject m_resourceObj;				//ResourceManagerから取得してきたリソースを、格納するもの

	public Base3DObject()
	{
		//モデルの情報の初期化
		szObjResourceName_ = null;
		iObjResourceId_ = 0;
		bSetupObj_ = false;
		//モデルの情報
		pUsedJointObj_ = null;
		szJointNames_ = null;
		pJoints_ = null;
		szAnimNames_ = null;
		faceOffsets_ = null;
		faceOffsetIndexs_ = null;
		faceJointName_ = string.Empty;
		faceMaterialIndex_ = 0;
		nextAnimFade_ = 0;
		// -1 means no next animation is queued.
		nextAnimIndex_ = -1;
		nextAnimFade_ = 0;
		nextAnimSpeed_ = 1;
		nextAnimMode_ = WrapMode.Default;
	}
	/// <summary>
	/// Only the name is stored here; the load request is made in _initialize.
	/// </summary>
	public Base3DObject(string szResourceName) : this()
	{
		//モデルの情報の初期化
		szObjResourceName_ = szResourceName;
		//モデルの情報の初期化
		pUsedJointObj_ = null;
		szJointNames_ = null;
		pJoints_ = null;
		szAnimNames_ = null;
		faceOffsets_ = null;
		faceOffsetIndexs_ = null;
		faceJointName_ = string.Empty;
		faceMaterialIndex_ = 0;
		nextAnimFade_ = 0;
		nextAnimIndex_ = -1;
		nextAnimFade_ = 0;
		nextAnimSpeed_ = 1;
		nextAnimMode_ = WrapMode.Default;
		szNowAnimName_ = string.Empty;
		AnimMode_ = WrapMode.Default;
	}
	public override bool _update()
	{
		
		// Runs once: it needs a request id from _initialize and the request to have reached OPEN.
		if(!bSetupObj_ && 0 != iObjResourceId_
		   && ResourceManager.getRequestPhase(iObjResourceId_) == ResourceManager.ERequestPhase.OPEN)
		{
			//モデルオブジェクト名前作成
			pUsedObject_ = new GameObject();
			pUsedObject_.name = "3DObj";
			Utility.setGameObjectHierarchyParent(pUsedObject_,pRootObject_);
			//モデル複製
			Object resource = ResourceManager.getPrefab(iObjResourceId_);
			m_resourceObj = Object.Instantiate(resource) as GameObject;
			m_resourceObj.name = resource.name;
			//自身の下にモデル登録
			Utility.setGameObjectHierarchyParent(m_resourceObj,pUsedObject_);
			
			bSetupObj_ = true;
			bCopyMode_ = true;

			//設定していたアニメーション名からアニメーションオブジェクトを検索して設定する
			if(!string.IsNullOrEmpty(szAnimationObjectName_))
			{
				// An animation object named before the model existed is bound now that it can be
				// searched for.
				setAnimationObjectName(szAnimationObjectName_);
			}
			updatePauseInfo();
			//コマ送り
			if (bPause_)
			{
				// Pause is reapplied so the freshly bound Animation matches the paused state.
				setPause(bPause_);
			}
		}
		//アニメーションが終了したか確認
		if(null != pAnim_ && string.Empty != szNowAnimName_)
		{
			if(-1 != nextAnimIndex_)
			{
				if(!isAnimation())
				{
					playAnimationAndFace(nextAnimIndex_, nextAnimFade_, nextAnimSpeed_, nextAnimMode_);
					nextAnimIndex_ = -1;
					nextAnimFade_ = 0;
					nextAnimSpeed_ = 1;
					nextAnimMode_ = WrapMode.Default;
				}
				//アニメーションモードが最終フレームで止まるモードで
				//かつアニメーションの再生時間が超えていたら
				else if(WrapMode.ClampForever == pAnim_[szNowAnimName_].wrapMode
					&& pAnim_[szNowAnimName_].length <= pAnim_[szNowAnimName_].time)
				{
					playAnimationAndFace(nextAnimIndex_, nextAnimFade_, nextAnimSpeed_, nextAnimMode_);
					nextAnimIndex_ = -1;
					nextAnimFade_ = 0;
					nextAnimSpeed_ = 1;
					nextAnimMode_ = WrapMode.Default;
				}
			}
			else
			{
				// With nothing queued the current name is cleared on the first update after a
				// play, so a queued animation must be set before that update.
				szNowAnimName_ = string.Empty;
				AnimMode_ = WrapMode.Default;
				nextAnimIndex_ = -1;
				nextAnimFade_ = 0;
				nextAnimSpeed_ = 1;
				nextAnimMode_ = WrapMode.Default;
			}
		}
		return base._update();
	}
	public override void prepareDraw()
	{
		//ローカルスケール設定
		Vector3 v3 = scale_;
		// Only scale, rotation, position and alpha are applied; color, size and depth are not.
		bool bSet = bSetScale_;
		if(bSet)
		{
			Utility.setScaleGameObject( pUsedObject_, v3 );
		}
		
		//ローカル回転設定
		bSet = false;
		Quaternion qRot = Quaternion.Euler( rot_.x, rot_.y, rot_.z );
		if(bSetRot_)
		{
			bSet = true;
		}
		if(bSet)
		{
			Utility.setRotationGameObject( pUsedObject_, qRot );
		}
		
		//ローカル座標設定
		v3 = pos_;
		bSet = bSetPos_;
		if(bSet)
		{
			Utility.setPosGameObject( pUsedObject_, v3 );
		}
		
		bSet = bSetA_;
		if(bSet)
		{
			Utility.setAlphaGameObject( pUsedObject_, color_.a );
		}
		
		prepareProg();
	}
	public override void _initialize()
	{
		base._initialize();
		//モデルの読み込み要請
		if(!string.IsNullOrEmpty(szObjResourceName_))
		{
			// A non-zero id marks an outstanding request that _update and _release rely on.
			iObjResourceId_ = ResourceManager.requestLoad(szObjResourceName_, EResourceDataType.PREFAB, EResourceLocation.LOCAL, false);
		}

	}
	public override void _release()
	{
		base._release();
		//モデルの開放
		if(0 != iObjResourceId_)
		{
			// The id is reset so a second release does nothing.
			ResourceManager.release(iObjResourceId_, true);
			iObjResourceId_ = 0;
		}
	}
	//モデルの生成が出来ているかどうか
	public bool isSetupObj()
	{
		return bSetupObj_;
	}
	//アニメーションを行うオブジェクトの名前を設定する
	public void setAnimationObjectName(string szAnimName)
	{
		//オブジェクト名称設定
		szAnimationObjectName_ = szAnimName;
		//モデルセットアップ済みならアニメーションを設定する
		if(bSetupObj_)
		{
			// The binding changes only if the found object has an Animation; otherwise the
			// previous binding stays.
			GameObject pObj = Utility.getGameObject(pUsedObject_, szAnimationObjectName_);
			if(pObj != null)
			{
				Animation pAnm = pObj.GetComponent<Animation>();
				if(pAnm != null)
				{
					pUsedAnimObj_ = pObj;
					pAnim_ = pAnm;
				}
			}
		}
	}
	//アニメーション再生
	public bool isAnimation()
	{
		return ((null != pAnim_) ? pAnim_.isPlaying : false);
	}
	//アニメーション停止
	public void stopAnimation()
	{
		if(null != pAnim_)
		{
			pAnim_.Stop();
		}
	}
	//アニメーション再生(設定した名称から再生)
	public void playAnimation(string szAnimName ,[Optional ,DefaultParameterValue(0f)]float fade
	                          ,[Optional ,DefaultParameterValue(1f)]float speed ,[Optional ,DefaultParameterValue(WrapMode.Default)]WrapMode mode)
	{
		if(null == pAnim_)
		{
			return;
		}
		//今流したアニメーション情報を消す
		if(string.Empty != szNowAnimName_)
		{	
			// The previous clip's own wrap mode is restored before switching, since playing may
			// have overwritten it with a requested mode.
			pAnim_[szNowAnimName_].wrapMode = AnimMode_;
		}

		//現在再生しているアニメーション名保存
		szNowAnimName_ = szAnimName;
		// pAnim_ is known to be set here, since the method returns early without an animation.
		AnimMode_ = pAnim_[szNowAnimName_].wrapMode;
		// Playback restarts from the beginning of the clip.
		pAnim_[szNowAnimName_].time = 0;
		
		if(null != pAnim_)
		{
			//フェードありでアニメーションを再生する
			if(fade > 0)
			{
				//アニメーションの初期化
				pAnim_.CrossFade(szAnimName,fade);
				//モードの変更
				if (mode != WrapMode.Default)
				{
					pAnim_[szAnimName].wrapMode = mode;
				}
				//再生速度の変更
				pAnim_[szAnimName].speed = speed;
			}
			else
			{
				//アニメーションの初期化
				pAnim_.Play(szAnimName);
				if (mode != WrapMode.Default)
				{
					pAnim_[szAnimName].wrapMode = mode;
				}
				//再生速度の変更
				pAnim_[szAnimName].speed = speed;
			}
		}
	}
	public void playAnimationAndFace(int index ,[Optional ,DefaultParameterValue(0f)]float fade
	         ,[Optional ,DefaultParameterValue(1f)]float speed ,[Optional ,DefaultParameterValue(WrapMode.Default)]WrapMode mode)
	{
		// One index selects both the clip name and the face offset entry.
		playAnimation(szAnimNames_[index], fade, speed, mode);
		//フェイスアニメーションが存在していたらフェイスアニメーションも行う
		changeAnimationFace(index);
	}
	public void setNextPlayAnimation(int index ,[Optional ,DefaultParameterValue(0f)]float fade
	                                 ,[Optional ,DefaultParameterValue(1f)]float speed ,[Optional ,DefaultParameterValue(WrapMode.Default)]WrapMode mode)
	{
		// Read by _update, which only checks the queue while a current animation name is set, so
		// call this in the same frame as the play it should follow.
		nextAnimIndex_ = index;
		nextAnimFade_ = fade;
		nextAnimSpeed_ = speed;
		nextAnimMode_ = mode;
	}

	//テクスチャのパラパラアニメーション行う処理(アニメーションインデックス番号指定)
	public bool changeAnimationFace(int index)
	{
		//アニメーションオフセットがセットされていなければ抜ける
		if(null == faceOffsets_)
		{
			return false;
		}
		//アニメーションオフセットインデックスリストが設定されていなければ抜ける
		if(null == faceOffsetIndexs_)
		{
			return false;
		}
		//指定したインデックスの値がおかしければ抜ける
		if(0 > index || index >= faceOffsetIndexs_.Length || faceOffsetIndexs_[index] >= faceOffsets_.Length)
		{
			return false;
		}

		return (changeFace(faceOffsets_[faceOffsetIndexs_[index]]));
	}
	public bool changeFace(int index)
	{
		//アニメーションオフセットがセットされていなければ抜ける
		if(null == faceOffsets_)
		{
			return false;
		}
		// This overload indexes the offset table directly, bypassing the index list.
		return (changeFace(faceOffsets_[index]));
	}
	public bool changeFace(Vector2 offset)
	{
		//指定したオブジェクトがなければ抜ける
		if(null == pUsedJointObj_)
		{
			return false;
		}

		//顔オブジェクトがなければ抜ける
		GameObject faceObj = getJoint(faceJointName_);
		if(null == faceObj)
		{
			return false;
		}
		//マテリアル数が足りなければ抜ける
		if(faceObj.renderer.materials.Length <= faceMaterialIndex_)
		{
			return false;
		}

		//顔テクスチャのマテリアルのオフセット処理
		faceObj.renderer.materials[faceMaterialIndex_].mainTextureOffset = offset;
		return true;
	}
	//ジョイント名のオブジェクトを指定したオブジェクトの下に設定する
	public void setJointObj(string jointObjName)
	{
		// Searched under the model container, so it is useful only after the model is set up.
		pUsedJointObj_ = Utility.getGameObject(pUsedObject_, jointObjName);
	}
	//ジョイント名からオブジェクトを返す
	public GameObject getJoint(string jointName)
	{
		GameObject pObj = Utility.getGameObject(pUsedJointObj_, jointName);
		if(null == pObj)
		{
			return null;
		}
		return pObj.gameObject;
	}
	//ジョイントのインデックス名からオブジェクトを返す
	public GameObject getJoint(int index)
	{
		// Out-of-range or unset joint tables yield null.
		if(null == pJoints_ || index >= pJoints_.Length || index < 0)
		{
			return null;
		}
		return pJoints_[index];
	}
	//リクワイア等で設定した名前のジョイントをモデルデータから探して保存する
	public void setJoints(string[] szJointNames)
	{
		//ジョイント名保存
		szJointNames_ = szJointNames;
		//ジョイント名からオブジェクトにいてモデルにあるオブジェクトを設定する
		pJoints_ = new GameObject[szJointNames_.Length];
		// The array matches the names in length; names not found leave null entries.
		for(int i = 0;i < szJointNames_.Length;++i)
		{
			pJoints_[i] = Utility.getGameObject(pUsedJointObj_, szJointNames_[i]);
		}
	}
	//リクワイア等で設定した名前のアニメーションを検索するため
	//指定した名前の配列を使用して検索しやすいようにする
	public void setAnimNames(string[] szAnimNames)
	{
		szAnimNames_ = szAnimNames;
	}
	public string[] getAnimNames()
	{
		return szAnimNames_;
	}
	public void searchAnimNames()
	{
		// Needs a bound Animation; names follow its enumeration order.
		szAnimNames_ = new string[pAnim_.GetClipCount()];
		int i = 0;
		foreach(AnimationState nextAnimation in pAnim_)
		{
			szAnimNames_[ i ++ ] = nextAnimation.name;
		}
	}
	public int getAnimNameNum()
	{
		return szAnimNames_.Length;
	}

	//顔パラパラアニメーションを使用時に登録する(スプライトの位置情報の入ったリスト)
	public void setFaceOffsets(Vector2[] faceOffsets)
	{
		faceOffsets_ = faceOffsets;
	}
	//顔パラパラアニメーションを使用時に登録する(顔を設定するのに使用するオブジェクト名)
	public void setFaceJointName(string szFaceJointName)
	{
		faceJointName_ = szFaceJointName;
	}
	//パラパラアニメーションのリストを指定の形にかためる
	public void setFaceOffsetIndexs(int[] indexs)
	{
		faceOffsetIndexs_ = indexs;
	}
	//顔オブジェクトに設定されているマテリアル番号を設定する
	public void setFaceMaterialIndex(int index)
	{
		//デフォルトの値
		if(0 > index)
		{
			return;
		}
		faceMaterialIndex_ = index;
	}
	//顔オブジェクトのマテリアル番号を探して設定する
	public void setupFaceMaterialIndex()
	{
		//顔オブジェクトがなければ抜ける
		GameObject faceObj = getJoint(Common.GlobalWork.s_jointOnjName[5]);
		if(!faceObj)
		{
			return;
		}
		//マテリアル名から顔に判定できるものがあればマテリアル番号を保存する
		if(faceObj.renderer.materials.Length > 1)
		{
			for(int i = 0;i < faceObj.renderer.materials.Length;i++)
			{
				if(faceObj.renderer.materials[i].name.ToLower().Contains("face"))
				{
					setFaceMaterialIndex(i);
					return;
				}
			}
		}
	}
	public GameObject GetResourceObj()
	{
		// Null until the prefab has been instantiated in _update.
		return m_resourceObj;
	}
};
