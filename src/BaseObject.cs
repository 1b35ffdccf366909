/*
 * Wraps one Unity GameObject for an object that a screen manages. Setters for position, rotation,
 * scale and colour store values and raise "set" flags. _initialize then works out which GameObject
 * to use: the root itself, one found by name under the root, a clone of that one, or a new empty
 * object. It fills every value that was not set from that GameObject. The virtual _initialize,
 * _update, _draw and _release wrap the overridable initialize, update, draw and release, and child
 * registration and messaging go through the BaseScreen chosen by iScreenId_ and by object IDs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaseObject
{
	///////////////////////////////////////////////////
	// メンバ
	//////////////////////////////////////////////////
    //オブジェクトＩＤなし (addObject が失敗した時の値)
    public const UInt32 ID_NULL = 0;
    //オブジェクトＩＤ
    protected UInt32 iObjectId_;
    //親オブジェクトＩＤ
    protected UInt32 iParentObjectId_;
    //ベースのオブジェクト
	protected GameObject pRootObject_;
    //使用オブジェクト
	protected GameObject pUsedObject_;
	//使っているオブジェクト名
	protected string szUsedObjectName_;
    //コピー名前
    protected string szUsedCopyObjectName_;



    //アニメーションを使う場合のオブジェクト名
    protected GameObject pUsedAnimObj_;
    /// <summary>
    /// Animation settings; in the code shown here they are only given their defaults in the
    /// constructor.
    /// </summary>
    protected Animation pAnim_;
    protected string szAnimationObjectName_;
    protected WrapMode AnimMode_;
    protected float AnimSpeed_;


    
    
    //座標
    protected Vector3 pos_;
    //向き
    protected Vector3 rot_;
    //拡大率
    protected Vector3 scale_;
    //光
    protected Color color_;
    //スクリーンＩＤ
    protected UInt32 iScreenId_;
    //死亡要求
    protected bool bReqDead_;
    //コピーモード
    protected bool bCopyMode_;
    //空のオブジェクトからの作成
    protected bool bEmptyMode_;

    //座標のセット
    protected bool bSetPos_;
    //角度のセット
    protected bool bSetRot_;
    //拡大率のセット
    protected bool bSetScale_;
    //光の設定
    protected bool bSetRgb_;
    //透明度のセット
    protected bool bSetA_;

    /// <summary>
    /// Component added by initVisibleCallback. While it is non-null, another init call only logs.
    /// releaseVisibleCallback and _release destroy it and set it back to null.
    /// </summary>
    protected VisibleCallbackBehavior visibleCallback_;
    /// <summary>
    /// Object name given to initVisibleCallback; it is kept and cleared together with the
    /// component.
    /// </summary>
    protected string szVisibleCallbackObjectName_;

    /// <summary>
    /// Collision counterpart of visibleCallback_, with the same init-once and release rules.
    /// </summary>
    protected CollisionCallbackBehavior collisionCallback_;
    protected string szCollisionCallbackObjectName_;

    /// <summary>
    /// While true, _update returns false without calling update, so the object neither advances nor
    /// gets reported as dead.
    /// </summary>
    protected bool bPause_;//自分だけの制御
    /// <summary>
    /// Snapshot of Animation components taken by updatePauseInfo. setPause changes their speed only
    /// when this is non-null, so updatePauseInfo must run before pausing has any effect on
    /// animation.
    /// </summary>
    protected Animation[] pauseAnimations_;
    /// <summary>
    /// Speed that setPause(false) puts back on every paused animation; it is the same value for all
    /// of them, not each one's earlier speed.
    /// </summary>
    protected float fAnimationSpeed_;

    /// <summary>
    /// Child objects addressed by index in the order their names were given to setupManageObjects
    /// or setupManageObjectsWithPath; entries can be null.
    /// </summary>
    protected GameObject[] manageObjects_;
	///////////////////////////////////////////////////
	// メソッド
	//////////////////////////////////////////////////
    /**
     * コンストラクタ
	 */
    public BaseObject()
    {
        //初期化
        this.iObjectId_ = 0;
        this.iParentObjectId_ = 0;
        this.pRootObject_ = null;
        this.pUsedObject_ = null;
        this.szUsedObjectName_ = null;
        this.szUsedCopyObjectName_ = null;

        this.pUsedAnimObj_ = null;
        this.pAnim_ = null;
        this.szAnimationObjectName_ = null;
        this.AnimMode_ = WrapMode.Default;
        this.AnimSpeed_ = 1.0f;

        // Position, rotation, scale and colour defaults survive _initialize only when their set
        // flag is raised; otherwise _initialize overwrites them with the GameObject's values.
        this.pos_ = Vector3.zero;
        this.rot_ = Vector3.zero;
        this.scale_ = new Vector3(1.0f, 1.0f, 1.0f);
        // new Color() is all zeros, alpha included, until _initialize or setRgb/setAlpha fills it.
        this.color_ = new Color();
        this.bReqDead_ = false;
        this.bCopyMode_ = false;
        this.bEmptyMode_ = false;
        this.bSetPos_ = false;
        this.bSetRot_ = false;
        this.bSetScale_ = false;
        this.bSetRgb_ = false;
        this.bSetA_ = false;

        this.visibleCallback_ = null;
        this.szVisibleCallbackObjectName_ = null;

        this.bPause_ = false;
        this.pauseAnimations_ = null;
        this.fAnimationSpeed_ = 1.0f;
    }


	///////////////////////////////////////////////////
	// メソッド
	//////////////////////////////////////////////////
    //ボタンメッセージの設定
    public void setButtonMessageLocalId(int iLocalId, string szObjName)
    {
        // An empty name targets pUsedObject_ itself, and a non-empty one is looked up beneath
        // pUsedObject_, not beneath the root.
        UnityEngine.GameObject pObj = pUsedObject_;
        if (!string.IsNullOrEmpty(szObjName))
        {
            pObj = getGameObject(pUsedObject_, szObjName);
        }
        Utility.setButtonMessageLocalId(pObj, iLocalId);
    
    }
    public void setButtonMessageLocalId(int iLocalId)
    {
        // string.Empty sends the local ID to the used object itself.
        setButtonMessageLocalId(iLocalId, string.Empty);
    }
    
    protected string getUsedGameObjectName()
    {
        return szUsedObjectName_;
    }
    /// <summary>
    /// Records how _initialize will obtain pUsedObject_, so it must be called before _initialize.
    /// An empty copy name turns copy mode off but leaves the old szUsedCopyObjectName_ in place.
    /// </summary>
    protected void setUsedGameObjectName(string szObjName, string szCopyName, bool bEmpty)
    {
        szUsedObjectName_ = szObjName;
        bEmptyMode_ = bEmpty;
        if (string.IsNullOrEmpty(szCopyName))
        {
            bCopyMode_ = false;
        }
        else
        {
            // Copy mode wins over empty mode: a non-empty copy name clears bEmptyMode_ even when
            // bEmpty was true.
            bCopyMode_ = true;
            bEmptyMode_ = false;
            szUsedCopyObjectName_ = szCopyName;
        }
    }
    protected void setUsedGameObjectName(string szObjName, bool bEmtpy)
    {
        setUsedGameObjectName(szObjName, string.Empty, bEmtpy);
    }
    protected void setUsedGameObjectName(string szObjName, string szCopyName)
    {
        setUsedGameObjectName(szObjName, szCopyName, false);
    }
    protected void setUsedGameObjectName(string szObjName)
    {
        setUsedGameObjectName(szObjName, string.Empty, false);
    }
    
	//オブジェクトの設定
	//pChildオブジェクトの子に
	public void setGameObejctHierarchChild(string szObjName)
    {
        // Finds szObjName beneath pRootObject_ and passes it with pUsedObject_ to
        // setGameObjectHierarchyParent, in the same argument order _initialize uses to place a
        // created object under the root.
        Utility.setGameObjectHierarchyParent(this.pUsedObject_, getGameObject(szObjName));
    }
    
	//検索して
	//特定のオブジェクト(pObj)の下から(szObjName)子を探す
	public GameObject getGameObject(GameObject pObj, string szObjName)
    {
        return Utility.getGameObject(pObj, szObjName);
    }
	//pRootObject下から
	//(szObjName)オブジェクトを探す
	public GameObject getGameObject(string szObjName)
    {
        // Searches from pRootObject_, whereas the name-taking setters in this class search from
        // pUsedObject_.
        return getGameObject(pRootObject_, szObjName);
    }

	//使用オブジェクトを探す
	public GameObject getGameObject()
    {
        return pUsedObject_;
    }
    
    
    //ルート（親子関係）を付ける
    public void setRootGameObject(GameObject pRoot)
    {
        this.pRootObject_ = pRoot;
    }
    public GameObject getRootGameObject()
    {
        return this.pRootObject_;
    }

	//使用オブジェクトを初期化
	protected void initGameObject()
    {
        // Resets the transform of the used object, so call it only after _initialize has resolved
        // pUsedObject_.
        Utility.initializeGameObjectTransform(this.pUsedObject_);
    }

	//光情報の設定
	public void setRgb(float iR, float iG, float iB)
    {
		// Alpha is left alone and has its own flag, so _initialize can take RGB and alpha from the
		// GameObject separately.
		color_.r = iR;
		color_.g = iG;
		color_.b = iB;
        //機能オンに
		bSetRgb_ = true;
	}

	//赤光を返す
	public float getR(){
		return color_.r;
	}
	//緑光を返す
	public float getG(){
		return color_.g;
	}
	//青光を返す
	public float getB(){
		return color_.b;
	}

	//透明度の設定
	public void setAlpha(float iAlpha)
    {
		color_.a = iAlpha;
        //機能オンに
		bSetA_ = true;
	}
	//透明度を返す
	public float getAlpha()
    {
		return color_.a;
	}
	//角度情報の設定
	public void setRot(Vector3 pvRot)
    {
		rot_ = pvRot;
        // Euler angles, matching what _initialize stores from the GameObject's quaternion when no
        // rotation was set.
        bSetRot_ = true;
	}

	//角度情報を返す
	public Vector3 getRot()
    {
		return rot_;
	}

	// 使用しているオブジェクトの拡大率を設定
	public void setScaleGameObject(string szObjName, Vector3 pvScale)
    {
        // An empty name does nothing here, unlike setActiveFlag, where an empty name means the
        // used object.
        if (string.IsNullOrEmpty(szObjName))
        {
            return;
        }
        GameObject pObj = Utility.getGameObject(pUsedObject_, szObjName);
        Utility.setScaleGameObject(pObj, pvScale);
    }
	
	//拡大率の設定
	public void setScale(Vector3 pvScale)
    {
		scale_ = pvScale;
        bSetScale_ = true;
	}
	
	// 使用しているオブジェクトの拡大率を返す
	public Vector3 getScaleGameObject(string szObjName)
    {
        // With an empty name this returns (1,1,1) rather than the used object's scale.
        Vector3 vScale = new Vector3(1.0f, 1.0f, 1.0f);
        if (!string.IsNullOrEmpty(szObjName))
        {
            GameObject pObj = Utility.getGameObject(pUsedObject_, szObjName);
            //スケールを返す
            vScale = Utility.getScaleGameObject(pObj);
        }
        return vScale;	
    }
	//拡大率を返す
	public Vector3 getScale()
    {
        return scale_;
    }

	//Z座標の加算
	public void addPosZ(float pPosZ)
    {
		// Goes through setPos, so it also raises bSetPos_; for example, pos_ (1,2,3) with
		// addPosZ(0.5) becomes (1,2,3.5).
		setPos(pos_.x, pos_.y, pos_.z + pPosZ);
	}

	//Y座標の加算
	public void addPosY(float pPosY)
    {
		setPos(pos_.x, pos_.y + pPosY, pos_.z);
	}

	//X座標の加算
	public void addPosX(float pPosX)
    {
		setPos(pos_.x + pPosX, pos_.y, pos_.z);
	}

	//座標情報の加算

	public void addPos(Vector3 pvAdd)
    {
		// Adds componentwise to the stored pos_, not to the GameObject's current position.
		setPos(getPos() + pvAdd);
	}

	//Z座標の設定


	public void setPosZ(float pPosZ)
    {
		setPos(pos_.x,pos_.y, pPosZ);
	}
	//Y座標の設定
	public void setPosY(float pPosY)
    {
		setPos(pos_.x, pPosY, pos_.z);
	}
	//X座標の設定
	public void setPosX(float pPosX)
    {
		setPos(pPosX, pos_.y, pos_.z);
	}
	//座標情報の設定

	public void setPos(float pPosX, float pPosY, float pPosZ)
    {
		// Every position setter ends in setPos(Vector3), which raises bSetPos_. A position set
		// before _initialize therefore wins over the GameObject's own position.
		setPos(new Vector3(pPosX, pPosY, pPosZ));
	}

	//座標情報の設定

	public void setPos(Vector3 pvPos)
    {
        //入力
		pos_ = pvPos;
		//機能オン
        bSetPos_ = true;
	}

	//座標情報を返す
	public Vector3 getPos()
    {
        return pos_;
    }
	
	//アクティブフラグの設定
	public void setActiveFlag(string szObjName, bool bFlag)
	{
		// An empty name acts on pUsedObject_; otherwise the named object under pUsedObject_ is
		// used.
		UnityEngine.GameObject pObj = pUsedObject_;
		if (!string.IsNullOrEmpty (szObjName)) {
			pObj = Utility.getGameObject (pUsedObject_, szObjName);
		}
		
		//アクティブにする
		Utility.setActiveFlagGameObject(pObj, bFlag);
	}

    //アクティブフラグの設定 bFlag : フラグ
    public virtual void setActiveFlag(bool bFlag)
    {
        // Virtual, so subclasses can change whole-object activation, but the named overload is not
        // affected by that.
        setActiveFlag(string.Empty, bFlag);
    }


	public void setActiveFlagInChildren(string szObjName, bool bFlag)
	{
		// Same target choice as setActiveFlag, but applied through the InChildren helper.
		UnityEngine.GameObject pObj = pUsedObject_;
		if (!string.IsNullOrEmpty (szObjName)) {
			pObj = Utility.getGameObject (pUsedObject_, szObjName);
		}
		
		//アクティブにする
		Utility.setActiveFlagGameObjectInChildren(pObj, bFlag);
	}

    //アクティブフラグの設定 bFlag : フラグ
	public void setActiveFlagInChildren(bool bFlag)
    {
		setActiveFlagInChildren(string.Empty, bFlag);
    }
	
	//アクティブフラグを返す
    public bool getActiveFlag(string szObjName)
    {
		// Same target choice as setActiveFlag; the result is the object's own flag, as the
		// helper's name reads.
		UnityEngine.GameObject pObj = pUsedObject_;
		if (!string.IsNullOrEmpty (szObjName)) {
			pObj = Utility.getGameObject (pUsedObject_, szObjName);
		}
		
		//自身のアクティブ状態を取得
		return Utility.getActiveSelfFlagGameObject(pObj);
	}




	
	//アクティブフラグを返す
    public bool getActiveFlag()
    {
		//自身アクティブ状態を取得
		return getActiveFlag(string.Empty);
	}
	
	///////////////////////////////
	//親子関係の設定
	///////////////////////////////
	//オブジェクトを追加

	//オブジェクトを追加
	protected UInt32 addObject(BaseObject pObj, string pSceneName, string pRootObjName, 
                                bool bChild, int iPriority)
    {

        // Looks up the screen by iScreenId_. If that fails it falls back to the current screen,
        // and if both fail it returns 0, the same value as ID_NULL.
        BaseScreen pScreen = SystemManager.getScreen(this.iScreenId_, true);
        //スクリーンＩＤが指定されていないときはカレントスクリンーをセットする
        if (pScreen == null)
        {
            pScreen = SystemManager.getCurrentScreen();
        }
        if (pScreen != null)
        {
            // The ID comes from the screen. Only afterwards, when bChild is set, does the child
            // get this object's current ID as its parent ID.
            UInt32 iId = pScreen.addObject(
				pObj, pSceneName, pRootObjName);
			if (bChild)
			{
				this.setChild(pObj);
			}
            return iId;
        }
        //何もなし
        return 0;
    }

	//オブジェクトを追加

	//オブジェクトを追加
	protected UInt32 addObject(BaseObject pObj, string pSceneName,
                                    string pRootObjName, bool bChild)
    {
        // bChild is passed through and priority 0 is used.
        return this.addObject(pObj, pSceneName, pRootObjName, bChild, 0);
    }
	//オブジェクトを追加

	//オブジェクトを追加
	protected UInt32 addObject(BaseObject pObj, string pSceneName, bool bChild)
    {
        // An empty root name is passed on to the screen.
        return this.addObject(pObj, pSceneName, string.Empty, bChild, 0);
    }
	//オブジェクトを追加

	//オブジェクトを追加
	protected UInt32 addObject(BaseObject pObj,
        string pSceneName, string pRootObjName)
    {
        // Registers as a child by default.
        return this.addObject(pObj, pSceneName, pRootObjName, true, 0);
    }
	//オブジェクトを追加

	//オブジェクトを追加
	protected UInt32 addObject(BaseObject pObj, string pSceneName)
    {
        // Child by default, with an empty root name.
        return this.addObject(pObj, pSceneName, string.Empty, true, 0);
    }

	//オブジェクトを追加

	//オブジェクトを追加
	protected UInt32 addObject(BaseObject pObj, 
									GameObject pRootObject, bool bChild, int iPriority)
    {
        // Same screen choice and zero-on-failure result as the scene-name version, but the root
        // GameObject is handed over directly.
        BaseScreen pScreen = SystemManager.getScreen(this.iScreenId_, true);
        //スクリーンＩＤが指定されていないときはカレントスクリンーをセットする
        if (pScreen == null)
        {
            pScreen = SystemManager.getCurrentScreen();
        }
        if (pScreen != null)
        {
            UInt32 iId = pScreen.addObject(pObj, pRootObject);
			if (bChild)
			{
				this.setChild(pObj);
			}
            return iId;
        }
        //何もなし
        return 0;
    }
	//オブジェクトを追加

	//オブジェクトを追加
	protected UInt32 addObject(BaseObject pObj, 
									GameObject pRootObject, bool bChild)
    {
        // Priority 0 with the given bChild.
        return this.addObject(pObj, pRootObject, bChild, 0);
    }
	//オブジェクトを追加

	//オブジェクトを追加
	protected UInt32 addObject(BaseObject pObj, GameObject pRootObject = null)
    {
        // With no root given, null is passed on; the new object is registered as a child.
        return this.addObject(pObj, pRootObject, true, 0);
    }

	//子として親オブジェクトＩＤをセットする
	private void setChild(BaseObject pObj)
	{
		// Only the child's parent ID is written. This object keeps no list of children;
		// sendMessageObjectChildren asks the screen by this object's ID instead.
		pObj.setParentObjectId(this.getObjectId());
	}

	//死亡要求
	public bool isDead()
    {
        // Reports only the request flag; the object stays in place until the caller acts on
        // _update returning true.
        return bReqDead_;
    }

	//生き
	public bool isAlive()
    {
        return !this.isDead();
    }

	///////////////////////////////////////////////////
	/// 描画準備フラグ
	///////////////////////////////////////////////////
	//描画準備
	public virtual void prepareDraw()
    {
    }
	//進行準備

	//進行準備
	public virtual void prepareProg()
    {
		// Clears the five flags raised by the setters; an override has to call the base to keep
		// this.
		bSetPos_ = false;
		bSetRot_ = false;
		bSetScale_ = false;
		bSetRgb_ = false;
		bSetA_ = false;
    }

	//メッセージの受け取り
	public virtual void requestMessage(int iIVal, float iFVal)
    {
    }

	//削除リクエスト
	public virtual void requestDead()
    {
        // Only marks the object; _update passes the flag back to its caller.
        bReqDead_ = true;
    }


	//削除リクエスト
	public void requestScreenDead()
    {
        // Asks SystemManager to delete the whole screen that owns this object, not just this
        // object.
        SystemManager.requestDelScreen(this.iScreenId_);
    }
	//親オブジェクトＩＤを返す

	//親オブジェクトＩＤを返す
	public UInt32 getParentObjectId()
    {
        return iParentObjectId_;
    }

	//親オブジェクトＩＤをセットする
	public void setParentObjectId(UInt32 iParentObjectId)
    {
        this.iParentObjectId_ = iParentObjectId;
    }

	//オブジェクトＩＤを返す
	public UInt32 getObjectId()
    {
        return iObjectId_;
    }

	// オブジェクトＩＤをセットする

	//オブジェクトＩＤをセットする
	public void setObjectId(UInt32 iObjectId)
    {
        this.iObjectId_ = iObjectId;
    }

	//スクリーンＩＤを返す
	public UInt32 getScreenId()
    {
        return this.iScreenId_;
    }
	//スクリーンＩＤをセットする

	//スクリーンＩＤをセットする
	public void setScreenId(UInt32 iScreenId)
    {
        this.iScreenId_ = iScreenId;
    }

	//スクリーンを返す
	public BaseScreen getScreen()
    {
        // Same lookup addObject uses first, without the fallback to the current screen.
        return SystemManager.getScreen(this.getScreenId(), true);
    }

	//ボタンメッセージ送信する
	//true:反応あり
	//false:反応なし
	public virtual bool sendButtonMessage(InputReceiveParam pParam)
	{
		// The default means no reaction; subclasses return true when they handle the button.
		return false;
	}
	
	//画面に入っているかをチェックする
	//VisibleCallbackコンポーネントを追加し、入っているかを返す
    //szObjName: コンポーネントを追加するオブジェクト名。nullでルートオブジェクト。
	public void initVisibleCallback(string szObjName)
	{
        //ゲームオブジェクトが設定されていない
        if (this.pUsedObject_ == null)
        {
            // pUsedObject_ is only set by _initialize, so this must run after it.
            Debug.Log("GameObject not set");
            return;
        }

        //初期化されていない場合
		if (this.visibleCallback_ == null)
		{
            //チェックをかけるオブジェクト
            GameObject checkObject = Utility.getGameObject(this.pUsedObject_, szObjName);

            //ゲームオブジェクトが設定され、ビジービリティコンポーネントが作成されていない
            if (checkObject != null)
			{
                //コンポーネントを作成して返す
                VisibleCallbackBehavior visibleCallback = checkObject.AddComponent<VisibleCallbackBehavior>();

                //オブジェクト名を登録
                this.szVisibleCallbackObjectName_ = szObjName;

                //コンポーネントを保存
                this.visibleCallback_ = visibleCallback;
            }
        }
        else
        {
            // A second call keeps the first component and its object name.
            Debug.Log("visible call back component is already set");
        }
	}

    //ビジビリティチェックをするコールバックコンポーネントを削除
	public void releaseVisibleCallback()
	{
		if (this.visibleCallback_ != null)
		{
            // Removed immediately, and the name is cleared so that a later initVisibleCallback can
            // add a fresh component.
            Utility.DestroyImmediate(this.visibleCallback_);
            this.visibleCallback_ = null;
            this.szVisibleCallbackObjectName_ = null;
		}
	}

    //キャラが見えるようになったときに通知する設定を行います。
	public void setBecameVisibleCallback(VisibleCallback callback)
	{
		// Does nothing unless initVisibleCallback succeeded, so it must be called after it.
		if (this.visibleCallback_ != null)
		{
			this.visibleCallback_.setBecameVisibleCallback(callback);
		}
	}

	//キャラが見えなくなったときに通知する設定を行います。
	public void setBecameInvisibleCallback(VisibleCallback callback)
	{
		if (this.visibleCallback_ != null)
		{
			this.visibleCallback_.setBecameInvisibleCallback(callback);
		}
	}

   //衝突情報の取得をするコールバックコンポーネントを追加
    //szObjName: コンポーネントを追加するオブジェクト名。nullでルートオブジェクト。
	public void initCollisionCallback(string szObjName)
	{
        //ゲームオブジェクトが設定されていない
        if (this.pUsedObject_ == null)
        {
            // As with the visible callback, this needs _initialize to have run first.
            Debug.Log("GameObject not set");
            return;
        }

        //初期化されていない場合
		if (this.collisionCallback_ == null)
		{
            //チェックをかけるオブジェクト
            GameObject checkObject = Utility.getGameObject(this.pUsedObject_, szObjName);

            //ゲームオブジェクトが設定され、コリジョンコンポーネントが作成されていない
            if (checkObject != null)
			{
                //コンポーネントを作成して返す
                CollisionCallbackBehavior collisionCallback = checkObject.AddComponent<CollisionCallbackBehavior>();

                //オブジェクト名を登録
                this.szCollisionCallbackObjectName_ = szObjName;

                //コンポーネントを保存
                this.collisionCallback_ = collisionCallback;
            }
        }
        else
        {
            // A second call keeps the component already added.
            Debug.Log("collision call back component is already set");
        }
	}

    //衝突情報の取得をするコールバックコンポーネントを削除
	public void releaseCollisionCallback()
	{
		if (this.collisionCallback_ != null)
		{
            // Removed immediately, with the name cleared so initCollisionCallback can run again.
            Utility.DestroyImmediate(this.collisionCallback_);
            this.collisionCallback_ = null;
            this.szCollisionCallbackObjectName_ = null;
		}
	}

	//２つのコライダーが衝突したときに、ここに登録したコールバック関数が呼ばれます。
	public void setCollisionEnterCallback(CollisionCallback callback)
	{
        if (collisionCallback_ != null)
		{
			// Ignored until initCollisionCallback has succeeded, as are the stay and exit setters
			// below.
			collisionCallback_.setCollisionEnterCallback(callback);
		}
	}

	//２つのコライダーが接触している間に、ここに登録したコールバック関数が呼ばれます。
	public void setCollisionStayCallback(CollisionCallback callback)
	{
 		if (collisionCallback_ != null)
		{
			collisionCallback_.setCollisionStayCallback(callback);
		}
       
    }

	//２つのコライダーの接触時間が終了した場合に、ここに登録したコールバック関数が呼ばれます。	
	public void setCollisionExitCallback(CollisionCallback callback)
	{
		if (collisionCallback_ != null)
		{
			collisionCallback_.setCollisionExitCallback(callback);
		}
	}
	///////////////////////////////////////////////////
	//仮想関数
	///////////////////////////////////////////////////
	//削除
	public virtual bool dead()
	{
		return true;
	}
	//描画
	public virtual void draw(){}
	//バーチャル描画
	public virtual void _draw()
	{
		// Subclass drawing runs before prepareDraw.
		this.draw();
		//描画準備
		this.prepareDraw();
	}
	//進行
	public virtual void update(){}
	//バーチャル進行
	//「aliveのまま」を返すとここで終了
	//「dead」を返すと呼び出し元でremove
	public virtual bool _update()
	{
	    //自分のポーズ中は何もしない
        if (this.bPause_)
        {
            // Paused objects report false, so they are not removed even when requestDead was
            // called.
            return false;
        }

		//進行
		this.update();
		//死亡チェック
		return this.isDead();

	}

	//初期化オリジナル
	public virtual void initialize(){}

	/// <summary>
	/// Works out pUsedObject_ in this order: with no name it uses the root; in empty mode it
	/// creates a new object and parents it to the root; otherwise it looks the name up under the
	/// root and, in copy mode, clones it. Then it fills unset transform and colour values, calls
	/// initialize and calls prepareDraw.
	/// </summary>
	public virtual void _initialize()
	{
		//オブジェクトの存在チェック
		//オブジェクト名がなくてもこの座標を使う
		if(!string.IsNullOrEmpty(szUsedObjectName_))
		{
			if (bEmptyMode_)
			{
                //名前から作る
                this.pUsedObject_ = Utility.createGameObject(szUsedObjectName_);

                //親子関係
                Utility.setGameObjectHierarchyParent(this.pUsedObject_, pRootObject_);
			}
			else
			{
				//取得した物
                this.pUsedObject_ = getGameObject(this.szUsedObjectName_);
			
                // The clone's name is the copy name plus "_" plus the source name, so "Copy" with
                // "Enemy" gives "Copy_Enemy". The stored field itself gets this suffix.
                if (bCopyMode_)
                {
                //コピー
                //取得の元となるオブジェクト
                GameObject pObjForCopy = this.pUsedObject_;
                    //取得したオブジェクトから作る
                    this.szUsedCopyObjectName_ += "_" + this.szUsedObjectName_;
                    // The source is deactivated after cloning so that only the clone shows.
                    this.pUsedObject_ = Utility.cloneGameObject(pObjForCopy,
                        this.szUsedCopyObjectName_, true);

                    //取得元はアクティブフラグを落としておく
                    Utility.setActiveFlagGameObject(pObjForCopy, false);
                }
			}
		}else{
		//名前がない時
            this.pUsedObject_ = this.pRootObject_;

            //名前を入れておく
            //ないときはＮＵＬＬエラー
            if (this.pRootObject_ != null)
            {
                // With no root, both pUsedObject_ and the name stay null.
                this.szUsedObjectName_ = this.pRootObject_.name;
            }

			//コピーモード
			bCopyMode_ = false;
			// Both modes are cleared here so that _release, which destroys pUsedObject_ in copy or
			// empty mode, never destroys the root that this path reuses.
			bEmptyMode_ = false;
			
		}

        //座標がない場合
        if (!this.bSetPos_)
        {
            // Values taken from the GameObject here do not raise bSetPos_ and the other set flags.
            this.pos_ = Utility.getPosGameObject(this.pUsedObject_);
        }
        //スケールがない場合
        if (!this.bSetScale_)
        {
            this.scale_ = Utility.getScaleGameObject(this.pUsedObject_);
        }
        //向きがない場合
        if (!this.bSetRot_)
        {
        // rot_ takes the quaternion's Euler angles.
        Quaternion q = Utility.getRotationGameObject(this.pUsedObject_);
            // eulerAngles gives degrees in the 0 to 360 range.
            this.rot_ = q.eulerAngles;
        }

        //色
        Color c = Utility.getRgbGameObject(this.pUsedObject_);
        // RGB and alpha are decided separately: after setAlpha(0.5) alone, RGB comes from the
        // object while alpha stays 0.5.
        if (!this.bSetRgb_)
        {
            this.color_.r = c.r;
            this.color_.g = c.g;
            this.color_.b = c.b;
        }
        if (!this.bSetA_)
        {
            this.color_.a = c.a;
        }

        // Called only after pUsedObject_ and all values are settled, so subclass initialization
        // sees the final object.
        initialize();

        //描画計算
        prepareDraw();
    }

	public void setPause(bool flag)
	{
        if (this.pauseAnimations_ != null)
        {
            // Pausing sets the speed to 0, and unpausing gives every animation fAnimationSpeed_.
            float speed = flag ? 0.0f : this.fAnimationSpeed_;
            Utility.setAnimationsSpeed(ref this.pauseAnimations_, speed);
        }
        this.bPause_ = flag;
	}
    public bool getPause()
    {
        return this.bPause_;
    }
    public void updatePauseInfo()
    {
        // Snapshot only: Animation components added later are not paused until this is called
        // again.
        this.pauseAnimations_ = Utility.getAnimationComponentsInChildren(ref this.pUsedObject_, true);
    }

	///////////////////////////////////////////////////
	//仮想関数
	///////////////////////////////////////////////////
	//削除
	public virtual void release()
	{
	}
	//バーチャル削除
	//削除
	public virtual void _release()
	{
		// Subclass release runs first, while pUsedObject_ is still set; the callbacks are removed
		// next.
		release();
        releaseVisibleCallback();
        releaseCollisionCallback();
        //コピーの時は削除
        if (bCopyMode_ || bEmptyMode_)
        {
            // Only objects this class created, a clone or an empty object, are destroyed; a
            // looked-up object or the root stays in the scene.
            Utility.DestroyImmediate(this.pUsedObject_);
        }
		pUsedObject_ = null;
        pRootObject_ = null;
	}

    public void setupManageObjects(params string[] objectNames)
    {
        if (objectNames == null)
        {
            // A null array clears the list, and afterwards every index lookup returns null.
            manageObjects_ = null;
            return;
        }

        //オブジェクト検索機能を有効化。
        using (var findChildObject = new FindChildObject(pUsedObject_))
        {
            // Index i holds the result for objectNames[i]; the finder is disposed when the using
            // block ends.
            int count = objectNames.Length;
            manageObjects_ = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                manageObjects_[i] = findChildObject.Find(objectNames[i]);
            }
        }
    }

    //パス指定の検索
    public void setupManageObjectsWithPath(params string[] objectPathNames)
    {
        if (objectPathNames == null)
        {
            manageObjects_ = null;
            return;
        }

        // Same index order as setupManageObjects, but each entry is a path searched from
        // pUsedObject_.
        int count = objectPathNames.Length;
        manageObjects_ = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            manageObjects_[i] = Utility.findChildObjectPath(pUsedObject_, objectPathNames[i]);
        }
    }


    //管理オブジェクトを返す
    public GameObject getManageGameObject(int index)
    {
        // A null list or an index at or past the end gives null.
        if (manageObjects_ == null || manageObjects_.Length <= index)
        {
            return null;
        }
        return manageObjects_[index];
    }

    public void setManageObjectVisible(int index, bool bFlag)
    {
        GameObject obj = getManageGameObject(index);
        // Missing entries are skipped silently.
        if (null == obj)
        {
            return;
        }
        obj.SetActive(bFlag);
    }
    public void setManageObjectVisible(bool bFlag)
    {
        if (manageObjects_ == null)
        {
            return;
        }
        foreach (GameObject obj in manageObjects_)
        {
            // Entries whose lookup found nothing are skipped.
            if (null == obj)
            {
                continue;
            }
            obj.SetActive(bFlag);
        }
    }

    /// <summary>
    /// スクリーンにメッセージを送信
    /// </summary>
    /// <param name="message"></param>
    /// <param name="args"></param>
    /// <returns></returns>
	public object sendMessageScreen(object message, params object[] args){
        // Sent through BaseScreen by this object's screen ID, not through getScreen.
        return BaseScreen.sendMessage(iScreenId_, message, args);
    }

	/**
	 * 親オブジェクトにメッセージ送信
	 * @param message
	 * @param args
	 * @return
	 */
	public object sendMessageParent(object message, params object[] args)
    {
		// Uses the parent ID written by setChild, which is 0 when this object was not added as a
		// child.
		return getScreen().sendMessageObject(getParentObjectId(), message, args);
	}

	/**
	 * 子オブジェクトにメッセージ送信
	 * @param message
	 * @param args
	 * @return
	 */
	public Dictionary<uint, object> sendMessageObjectChildren(object message, params object[] args)
    {
		// The screen selects children by this object's ID and returns the results keyed by uint.
		return getScreen().sendMessageObjectChildren(getObjectId(), message, args);
	}

	/**
	 * 指定オブジェクトにメッセージ送信
	 * @param message
	 * @param args
	 * @return
	 */
	public object sendMessageObject(uint objectId, object message, params object[] args)
    {
		// Any object on this object's screen can be addressed by ID.
		return getScreen().sendMessageObject(objectId, message, args);
	}

	/// <summary>
    /// メッセージ受け取り用仮想関数
	/// 戻り値はmaybe不要
	/// </summary>
    public virtual object messageCallback(object message, object[] args)
    {
        // The default ignores messages and returns null.
        return null;
    }

	/**
	 * 指定オブジェクトを即時初期化
	 * @param iId
	 */
	public void initializeImmediate(uint iId)
	{
		// Does nothing when no screen matches iScreenId_; there is no fallback to the current
		// screen here.
		var screen = SystemManager.getScreen(this.iScreenId_, true);
		if (screen != null)
		{
			screen.initializeImmediate(iId);
		}
	}
};
