/*
 * A 2D object on top of BaseObject that pushes pending changes to its used GameObject in
 * prepareDraw, each only when its flag is set: scale, rotation, aligned position, widget size,
 * color and depth. Alignment shifts the stored position by half the scale of the used object or of
 * a named reference object. Animation runs on a clone of a given source object, named from the
 * used object and the source, and re-cloned when the source name changes; _release stops it and
 * destroys the clone. getManageObject wraps a registered managed GameObject in a new or given
 * instance.
 */
using UnityEngine;
public class Base2DObject : BaseObject
{
	protected string szSpriteSizeObjectName_;		//描画領域を参照するオブジェクトネームの指定
	protected string szAlignSizeObjectName_;		//描画領域を参照するオブジェクトネームの指定
	protected Vector2 sprSize_;						//描画領域の指定
	protected eAlignH iAlignHType_;					//水平方向の寄せ
	protected eAlignV iAlignVType_;					//垂直方向の寄せ
	protected int	iDepth_;						//デプス
	protected bool	bSetSpriteSize_;				//描画領域の変更するフラグ
	protected bool	bSetDepth_;						//デプスの変更するフラグ

	public Base2DObject()
	{
		szSpriteSizeObjectName_ = null;
		szAlignSizeObjectName_ = null;
		// The Vector3 converts to Vector2 by dropping z, so the size starts at 1 by 1.
		sprSize_ = new Vector3(1, 1, 1);
		iAlignHType_ = eAlignH.None;
		iAlignVType_ = eAlignV.None;
		iDepth_ = 0;
		bSetSpriteSize_	= false;
		bSetDepth_		= false;
	}
	//アニメーション再生
	protected bool isAnimation()
	{
		// Reports false when no Animation is bound.
		return ((null != pAnim_) ? pAnim_.isPlaying : false);
	}
	//アニメーション停止
	protected void stopAnimation()
	{
		if(null != pAnim_)
		{
			pAnim_.Stop();
		}
	}
	//アニメーション再生(設定した数値から再生)
	protected void playAnimation(int iIndexNo)
	{
		if(null != pAnim_)
		{
			int iNum = 0;
			// The index counts states in the Animation's enumeration order; an index past the end
			// plays nothing.
			foreach(AnimationState aState in pAnim_)
			{
				if(iNum == iIndexNo)
				{
					playAnimation(aState.name);
					break;
				}
				iNum++;
			}
		}
	}
	//アニメーション再生(設定した名称から再生)
	protected void playAnimation(string szAnimName)
	{
		if(null != pAnim_)
		{
			pAnim_.Play(szAnimName);
		}
	}
	//アニメーションの設定
	protected void setAnimation(GameObject pObj, string szAnimName)
	{
		//親のオブジェクトに設定しているオブジェクトと違う場合は生成しなおす
		if(null != pUsedObject_ && null != pObj)
		{
			// A source with a different name destroys the old clone so the next block clones the
			// new source. If either object is null no clone is made, but the name is still played
			// on any Animation already bound.
			if(!string.IsNullOrEmpty(szAnimationObjectName_) && 0 != szAnimationObjectName_.CompareTo(pObj.name))
			{
				Utility.DestroyImmediate(pUsedAnimObj_);
				pUsedAnimObj_ = null;
			}
			//生成していないかアニメーションのオブジェクトと違う場合は複製する
			if(null == pUsedAnimObj_)
			{
				//最後に設定したオブジェクト名を設定
				szAnimationObjectName_ = pObj.name;
				//アニメーションに使用するオブジェクト生成
				pUsedAnimObj_ = Utility.cloneGameObject(pObj, pUsedObject_.name  + "_" + pObj.name, true);
				//Animationを所持しているオブジェクトを設定
				pAnim_ = pUsedAnimObj_.GetComponent<Animation>();
			}
		}
		//アニメーション名が設定されていれば再生
		if(!string.IsNullOrEmpty(szAnimName))
		{
			playAnimation(szAnimName);
		}
		updatePauseInfo();
	}
	//アニメーションの設定(アニメーション所持しているオブジェクト名)
	protected void setAnimation(string szAnimObjName, string szAnimName)
	{
		//オブジェクト名が設定されていれば
		if(!string.IsNullOrEmpty(szAnimObjName))
		{
			// The source object is searched for under the root object.
			GameObject pAnmObj = getGameObject(pRootObject_, szAnimObjName);
			setAnimation(pAnmObj, szAnimName);
		}
	}
	protected void setAnimation(string szAnimObjName)
	{
		setAnimation(szAnimObjName, string.Empty);
	}
	//垂直方向の寄せ
	public void setVerticalAlign(eAlignV iType ,string szName)
	{
		iAlignVType_ = iType;
		// Horizontal and vertical alignment share this one reference name, so the last setter
		// decides it for both axes.
		szAlignSizeObjectName_ = szName;
		bSetPos_ = true;
	}
	public void setVerticalAlign(eAlignV iType)
	{
		setVerticalAlign(iType, string.Empty);
	}
	public void clrVerticalAlign()
	{
		setVerticalAlign(eAlignV.None);
	}
	//水平方向の寄せ
	public void setHorizoAlign(eAlignH iType ,string szName)
	{
		iAlignHType_ = iType;
		szAlignSizeObjectName_ = szName;
		bSetPos_ = true;
	}
	public void setHorizoAlign(eAlignH iType)
	{
		setHorizoAlign(iType, string.Empty);
	}
	public void clrHorizoAlign()
	{
		setHorizoAlign(eAlignH.None);
	}

	//描画領域の設定
	public void setSpriteSize(Vector2 sprSize)
	{
		sprSize_ = sprSize;
		bSetSpriteSize_ = true;
	}
	public Vector2 getSpriteSize()
	{
		return sprSize_;
	}
	public void setSpriteNo(string szSpriteName ,string szObjName)
	{
		GameObject pSprObj = null;
		//オブジェクト名が指定されていればそれを使用して処理する
		if(!string.IsNullOrEmpty(szObjName))
		{
			pSprObj = getGameObject(pUsedObject_ ,szObjName);
		}
		if(null == pSprObj)
		{
			pSprObj = pUsedObject_;
		}
		Utility.setSpriteNo(pSprObj, szSpriteName);
	}
	public void setSpriteNo(string szSpriteName)
	{
		setSpriteNo(szSpriteName, string.Empty);
	}
	public void setSpriteNo(int iNo ,string szObjName)
	{
		GameObject pSprObj = null;
		//オブジェクト名が指定されていればそれを使用して処理する
		if(!string.IsNullOrEmpty(szObjName))
		{
			pSprObj = getGameObject(pUsedObject_ ,szObjName);
		}
		if(null == pSprObj)
		{
			pSprObj = pUsedObject_;
		}
		Utility.setSpriteNo(pSprObj, iNo);
	}
	public void setSpriteNo(int iNo)
	{
		setSpriteNo(iNo, string.Empty);
	}
	
	//デプスの設定
	public void setDepth(int iDepth)
	{
		iDepth_ = iDepth;
		bSetDepth_ = true;
	}
	public int getDepth()
	{
		return (iDepth_);
	}
	public override void prepareDraw()
	{
		//ローカルスケール設定
		if(bSetScale_)
		{
			Utility.setScaleGameObject( pUsedObject_, scale_ );
		}
		//ローカル回転設定
		if(bSetRot_)
		{
			Utility.setRotationGameObject( pUsedObject_, Quaternion.Euler( rot_.x, rot_.y, rot_.z ) );
		}
		
		bool bSet = bSetPos_;
		Vector3 pos = pos_;
		if(bSet)
		{
			// The used object's scale is the default size; a found reference object replaces it.
			Vector3 scl = Utility.getScaleGameObject(pUsedObject_);
			//オブジェクト名が指定されたらその名前から大きさを取得する
			if(!string.IsNullOrEmpty(szAlignSizeObjectName_))
			{
				GameObject pRefObj = getGameObject(szAlignSizeObjectName_);
				if(null != pRefObj)
				{
					scl = Utility.getScaleGameObject(pRefObj);
				}

			}

			int iAlignPos = 0;
			//左右寄せ処理
			switch(iAlignHType_)
			{
			default: break;
			case eAlignH.None: break;
			case eAlignH.Center: break;
			// Left moves right by half the width and Right moves left; the cast truncates toward
			// zero, so a width of 101 gives +50 or -50.
			case eAlignH.Left: iAlignPos = (int)(Mathf.Abs(scl.x) * 0.5f); break;
			case eAlignH.Right: iAlignPos = (int)(Mathf.Abs(scl.x) * -0.5f);break;
			}
			
			pos.x += iAlignPos;
			//上下寄せ処理
			iAlignPos = 0;
			switch(iAlignVType_)
			{
			default: break;
			case eAlignV.None: break;
			case eAlignV.Middle: break;
			// Top moves down by half the height and Bottom moves up.
			case eAlignV.Top: iAlignPos = (int)(Mathf.Abs(scl.y) * -0.5f); break;
			case eAlignV.Bottom: iAlignPos = (int)(Mathf.Abs(scl.y) * 0.5f); break;
			}
			pos.y += iAlignPos;
			// Depth in z is always reset to 0 for 2D placement.
			pos.z = 0;
			Utility.setPosGameObject( pUsedObject_, pos );
		}
		//描画領域の設定
		if(bSetSpriteSize_)
		{
			UIWidget wid = pUsedObject_.GetComponent<UIWidget>();
			if(wid)
			{
				// Adding 0.5 before truncating rounds to the nearest pixel: 99.6 becomes 100.
				wid.SetDimensions((int)(sprSize_.x + .5f), (int)(sprSize_.y + .5f));
			}
			bSetSpriteSize_ = false;
		}

		//色情報設定
		bSet = false;
		// Color is applied when either the RGB or the alpha flag is set.
		if(bSetRgb_)
		{
			bSet = true;
		}
		if(bSetA_)
		{
			bSet = true;
		}
		if(bSet)
		{
			Utility.setColorGameObject(pUsedObject_, color_ );
		}

		//デプス情報設定
		bSet = bSetDepth_;
		if(bSet)
		{
			Utility.setDepth( pUsedObject_, iDepth_ );
		}
		
		prepareProg();
	}
	public override void prepareProg()
	{
		base.prepareProg();
		// The depth flag is cleared after the base step so a depth is applied only once per
		// setDepth.
		bSetDepth_ = false;
	}
	public override void _initialize()
	{
		base._initialize();
		// Unless a depth was set beforehand, the current depth is read from the object so getDepth
		// matches what is shown.
		if(!bSetDepth_)
		{
			iDepth_ = (int)Utility.getDepth(pUsedObject_);
		}
	}
	public override void _release()
	{
		//アニメーション終了
		if(null != pAnim_)
		{
			stopAnimation();
		}
		pAnim_ = null;
		//アニメーションオブジェクトを破棄
		if(null != pUsedAnimObj_)
		{
			// The animation clone belongs to this object and is destroyed here.
			Utility.DestroyImmediate(pUsedAnimObj_);
		}
		pUsedAnimObj_ = null;
		base._release();
	}
	//登録しているオブジェクトを使用したインスタンスの取得
	public Base2DObject getManageObject(int index, string szCopyName = null)
	{
		// Without a target instance, a fresh Base2DObject is filled in.
		return getManageObject(index, szCopyName, new Base2DObject());
	}
	public Base2DObject getManageObject(int index, string szCopyName, Base2DObject obj)
	{
		GameObject pMngObj = getManageGameObject(index);
		// Null when no managed object exists at the index; the passed instance is then left
		// unconfigured.
		if(null == pMngObj)
		{
			return null;
		}
		obj.setRootGameObject(pMngObj);
		obj.setUsedGameObjectName(pMngObj.name, szCopyName);
		return (obj);
	}
};
