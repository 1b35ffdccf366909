/*
 * Shows one gacha unit as a 3D character: initialize requests the character prefab, up to two
 * motion clips and up to four weapon prefabs, and update waits in LoadWait until every requested
 * load has finished. It then builds the character under the "Character" object of "MyPage3dRoot",
 * hangs the weapons on their joints, narrows the character camera and queues a run-in action. In
 * Idle, the action state machine moves the model from an x offset toward modelTargetPos_ and then
 * switches it to the footwork clip. While footwork plays and rotationFlag is set, the model spins.
 * release destroys the built objects, frees every registered resource id and restores the camera
 * viewport.
 */
using UnityEngine;

public class objectGachaModel : Base2DObject {
	/// <summary>
	/// Load phase: LoadWait lasts until every requested resource is loaded, and Idle covers
	/// everything after the model is built.
	/// </summary>
	public enum eStep
	{
		None = 0,
		LoadWait,
		Idle,

		_Max
	};
	public const float			MODEL_ROTATE_DECELERATE_TIME		= 0.5f;			// モデルの減速回転時間
	                                                    				            
	public const float			MODEL_DEFAULT_DIR					= 125f;			// モデルのデフォルト向き
	/// <summary>
	/// Used by the footwork spin: a full 360 degree turn takes 360 / 82, about 4.4 seconds.
	/// </summary>
	public const float			MODEL_DIR_SPD_PER_SEC				= 82f;			// モデルの回転速度（度／秒）


	/// <summary>
	/// Tracks which clip was last started; the spin in update runs only while this is Ftwk.
	/// </summary>
	public enum eStepMotion
	{
		None = 0,
		Ftwk,
		Move,

		_Max
	};


	// アクション状態
	private enum eAction
	{
		None = 0,
		FootworkStart,
		Footwork,
		MoveStart,
		Move,

		Max
	};


	/// <summary>
	/// Each resource id stays 0 when its load was never requested, and update skips any id that is
	/// 0.
	/// </summary>
	private uint											charaModelResId_;
	private uint											charaMotionResId_;
	private uint											charaMotionMoveResId_;
	private uint											charaWeaponLeftResId_;
	private uint											charaWeaponRightResId_;
	private uint											charaWeaponEx1ResId_;
	private uint											charaWeaponEx2ResId_;
	private GameObject										modelCharacter_					= null;
	private GameObject										modelWeaponLeft_				= null;
	private GameObject										modelWeaponRight_				= null;
	private GameObject										modelWeaponEx1_					= null;
	private GameObject										modelWeaponEx2_					= null;
	private GameObject										jointModel_						= null;
	private GameObject										jointShadow_					= null;
	private GameObject										jointLeft_						= null;
	private GameObject										jointRight_						= null;
	private GameObject										jointEx1_						= null;
	private GameObject										jointEx2_						= null;
	private Animation										modelAnimation_					= null;
	/// <summary>
	/// Visibility applied to the character's children once it is built.
	/// </summary>
	private bool											bModelFlag_						= true;
	/// <summary>
	/// Y angle in degrees, kept within 0 to 360 by the spin; setShadowDir reads this field rather
	/// than the angle passed to setModelDir.
	/// </summary>
	private float											modelDir_						= MODEL_DEFAULT_DIR;
	/// <summary>
	/// Resting position and end point of the run-in; setPosition changes only this value.
	/// </summary>
	private Vector3											modelTargetPos_					= new Vector3();
	private Vector3											modelPos_						= new Vector3();
	/// <summary>
	/// Run-in speed in units per second along x, derived from the run distance and modelMoveTime_.
	/// </summary>
	private Vector3											modelPosVelocity_				= new Vector3();
	private float											modelScale_						= 1f;
	private eStep											iStep_							= eStep.None;
	private eStepMotion										iStepMotion_					= eStepMotion.None;
	private eAction											action_							= eAction.None;
	private string											motion_fw_name					= null;
	private string											motion_move_name				= null;
	/// <summary>
	/// Time in seconds that the run-in takes, whatever the screen width.
	/// </summary>
	private float											modelMoveTime_					= 0f;
	private bool											rotationFlag					= true;
	private ulong											model_unit_id_					= 0;
	private int												attribute_						= 0;
	/// <summary>
	/// Collects every requested resource id so that release can free them all in one call.
	/// </summary>
	private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();

	/// <summary>
	/// Only stores the target position and direction, because the model object exists only after
	/// loading completes in update.
	/// </summary>
	public objectGachaModel(ulong unitId, int attribute)
	{
		model_unit_id_		= unitId;
		attribute_			= attribute;

		// 初期位置
		setPosition(100f, -150f, 0f);
		// 初期方向
		setDirection(MODEL_DEFAULT_DIR);
		// キャラ移動時間
		modelMoveTime_ = 0.25f;
	}
	
	// 初期化
	public override void initialize()
	{
		// Entering LoadWait here is what makes update poll the loads on the next frame.
		modelCharacter_ = null;

		iStep_			= eStep.LoadWait;
		iStepMotion_	= eStepMotion.None;

		string resname = string.Empty;
		// The unit's model master supplies the prefab number, the weapon numbers and the two
		// motion names used below.
		MessageData.UnitModelDataMaster modeldata = GameManager.getUnitModelDataMaster(model_unit_id_);
		int weapno1 = modeldata.left_weapon_no;
		int weapno2 = modeldata.right_weapon_no;
		int weapno3 = modeldata.ex1_weapon_no;
		int weapno4 = modeldata.ex2_weapon_no;
		motion_fw_name = modeldata.motion_fw;
		motion_move_name = modeldata.motion_trans;

		// モデル
		resname = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.CharaModelPrefab, modeldata.model_no);
		// The character prefab is always requested, while the clips and weapons below depend on
		// the master data.
		charaModelResId_ = resourceIdContainer_.Add(ResourceManager.requestLoad(resname, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE));
		// モーション
		if (!string.IsNullOrEmpty(motion_fw_name)) {
			// The motion name is appended to the base name for the animation resource type; an
			// empty name leaves the id at 0.
			resname = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.CharaMotionAnim, 0) + motion_fw_name;
			charaMotionResId_ = resourceIdContainer_.Add(ResourceManager.requestLoad(resname, EResourceDataType.ANIMATION_CLIP, EResourceLocation.OVER_RIDE));
		}
		if (!string.IsNullOrEmpty(motion_move_name)) {
			resname = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.CharaMotionAnim, 0) + motion_move_name;
			charaMotionMoveResId_ = resourceIdContainer_.Add(ResourceManager.requestLoad(resname, EResourceDataType.ANIMATION_CLIP, EResourceLocation.OVER_RIDE));
		}
		// 左武器
		if (weapno1 != 0) {
			resname = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.WeaponPrefab, weapno1);
			charaWeaponLeftResId_ = resourceIdContainer_.Add(ResourceManager.requestLoad(resname, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE));
		}
		// 右武器
		if (weapno2 != 0) {
			resname = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.WeaponPrefab, weapno2);
			charaWeaponRightResId_ = resourceIdContainer_.Add(ResourceManager.requestLoad(resname, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE));
		}
		// 拡張武器1
		if (weapno3 != 0) {
			resname = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.WeaponPrefab, weapno3);
			charaWeaponEx1ResId_ = resourceIdContainer_.Add(ResourceManager.requestLoad(resname, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE));
		}
		// 拡張武器2
		if (weapno4 != 0) {
			resname = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.WeaponPrefab, weapno4);
			charaWeaponEx2ResId_ = resourceIdContainer_.Add(ResourceManager.requestLoad(resname, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE));
		}
		
		// The base initialization runs only after all load requests have been issued.
		base.initialize();
	}
	
	// 初期化
	public override void _initialize()
	{
		base._initialize();
	}
	
	// UIから押されたボタンを受け取る
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		return base.sendButtonMessage(pParam);
	}
	
	// メッセージを受け取る
	public override object messageCallback(object message, object[] args)
	{
		return base.messageCallback(message, args);
	}
	
	// 更新
	public override void update()
	{
		switch (iStep_) {
		case eStep.LoadWait:
			// The loop body runs only once; each break leaves the step at LoadWait, so the same
			// checks repeat on the next update until every requested id reports loaded.
			do {
				if (charaModelResId_ != 0 && !ResourceManager.isLoaded(charaModelResId_))
					break;
				if (charaMotionResId_ != 0 && !ResourceManager.isLoaded(charaMotionResId_))
					break;
				if (charaMotionMoveResId_ != 0 && !ResourceManager.isLoaded(charaMotionMoveResId_))
					break;
				
				if (charaWeaponLeftResId_ != 0 && !ResourceManager.isLoaded(charaWeaponLeftResId_))
					break;
				if (charaWeaponRightResId_ != 0 && !ResourceManager.isLoaded(charaWeaponRightResId_))
					break;
				if (charaWeaponEx1ResId_ != 0 && !ResourceManager.isLoaded(charaWeaponEx1ResId_))
					break;
				if (charaWeaponEx2ResId_ != 0 && !ResourceManager.isLoaded(charaWeaponEx2ResId_))
					break;
				
				if (charaModelResId_ != 0) {
					// キャラのオブジェクトを作成
					GameObject pFrameObject = ResourceManager.getLoadedGameObject("MyPage3dRoot");
					GameObject pCharaObject = Utility.getGameObject(pFrameObject, "Character");
					GameObject pCharaCameraObject = Utility.getGameObject(pFrameObject, "CharacterCamera");
					
					MessageData.UnitModelDataMaster modeldata = GameManager.getUnitModelDataMaster(model_unit_id_);
					// The unit size master turns the model size and scale entries into a packed
					// value, which getScale converts into a uniform scale factor.
					ulong scale_posy = GameManager.getUnitSizeMaster(modeldata.model_size).getGachaUnitSize(modeldata.model_scale);
					float scale  = getScale(scale_posy, modelScale_);
					
					modelCharacter_					= Object.Instantiate(ResourceManager.getPrefab(charaModelResId_)) as GameObject;
					modelCharacter_.transform.parent = pCharaObject.transform;
					// Parks the model far off along x until the queued run-in action sets its real
					// position.
					setModelPos(new Vector3(10000, 0f, 0f));
					setModelDir(0f);
					setModelScale(new Vector3(scale, scale, scale));

					// Clips are attached only when both motions were requested; otherwise
					// modelAnimation_ stays null and the action code skips every motion change.
					if (charaMotionResId_ != 0 && charaMotionMoveResId_ != 0) {
						Animation anim = modelCharacter_.GetComponent<Animation>();
						if (modelCharacter_.GetComponent<Animation>() != null) {
							modelAnimation_ = anim;
						} else {
							modelAnimation_ = modelCharacter_.AddComponent<Animation>();
						}
						modelAnimation_.AddClip(ResourceManager.getAnimationClip(charaMotionResId_), motion_fw_name);
						modelAnimation_.AddClip(ResourceManager.getAnimationClip(charaMotionMoveResId_), motion_move_name);
						modelAnimation_.wrapMode = WrapMode.Loop;
						modelAnimation_.Play(motion_fw_name);
						Utility.setAnimationSpeed(modelAnimation_, 1.0f);

						iStepMotion_ = eStepMotion.Ftwk;
					}

					// Joint objects are looked up by their names in the global parts table; any of
					// them may be null when the prefab lacks that joint.
					jointModel_			= Utility.getGameObject(modelCharacter_, Common.GlobalWork.s_jointOnjName[(int)Common.GlobalWork.PartsType.Body]);
					jointShadow_		= Utility.getGameObject(modelCharacter_, Common.GlobalWork.s_jointOnjName[(int)Common.GlobalWork.PartsType.Shadow]);
					jointLeft_			= Utility.getGameObject(modelCharacter_, Common.GlobalWork.s_jointOnjName[(int)Common.GlobalWork.PartsType.L_weapon]);
					jointRight_			= Utility.getGameObject(modelCharacter_, Common.GlobalWork.s_jointOnjName[(int)Common.GlobalWork.PartsType.R_weapon]);
					jointEx1_			= Utility.getGameObject(modelCharacter_, Common.GlobalWork.s_jointOnjName[(int)Common.GlobalWork.PartsType.Ex_weapon_1]);
					jointEx2_			= Utility.getGameObject(modelCharacter_, Common.GlobalWork.s_jointOnjName[(int)Common.GlobalWork.PartsType.Ex_weapon_2]);

					// A weapon is built only if it was requested and its joint exists, and it is
					// reset to the joint's origin with no rotation and unit scale.
					if (charaWeaponLeftResId_ != 0) {
						if (null != jointLeft_) {
							modelWeaponLeft_						= Object.Instantiate(ResourceManager.getPrefab(charaWeaponLeftResId_)) as GameObject;
							modelWeaponLeft_.transform.parent		= jointLeft_.transform;
							modelWeaponLeft_.transform.localPosition= Vector3.zero;
							modelWeaponLeft_.transform.localRotation= Quaternion.identity;
							modelWeaponLeft_.transform.localScale	= new Vector3(1f, 1f, 1f);
						}
					}
					if (charaWeaponRightResId_ != 0) {
						if (null != jointRight_) {
							modelWeaponRight_						= Object.Instantiate(ResourceManager.getPrefab(charaWeaponRightResId_)) as GameObject;
							modelWeaponRight_.transform.parent		= jointRight_.transform;
							modelWeaponRight_.transform.localPosition= Vector3.zero;
							modelWeaponRight_.transform.localRotation= Quaternion.identity;
							modelWeaponRight_.transform.localScale	= new Vector3(1f, 1f, 1f);
						}
					}
					if (charaWeaponEx1ResId_ != 0) {
						if (null != jointEx1_) {
							modelWeaponEx1_							= Object.Instantiate(ResourceManager.getPrefab(charaWeaponEx1ResId_)) as GameObject;
							modelWeaponEx1_.transform.parent		= jointEx1_.transform;
							modelWeaponEx1_.transform.localPosition	= Vector3.zero;
							modelWeaponEx1_.transform.localRotation	= Quaternion.identity;
							modelWeaponEx1_.transform.localScale	= new Vector3(1f, 1f, 1f);
						}
					}
					if (charaWeaponEx2ResId_ != 0) {
						if (null != jointEx2_) {
							modelWeaponEx2_							= Object.Instantiate(ResourceManager.getPrefab(charaWeaponEx2ResId_)) as GameObject;
							modelWeaponEx2_.transform.parent		= jointEx2_.transform;
							modelWeaponEx2_.transform.localPosition	= Vector3.zero;
							modelWeaponEx2_.transform.localRotation	= Quaternion.identity;
							modelWeaponEx2_.transform.localScale	= new Vector3(1f, 1f, 1f);
						}
					}

					// カメラくん調整
					Camera cam = pCharaCameraObject.GetComponent<Camera>();
					cam.depth = 25f;
					// Example: offsetX = (1 - 0.895) * 0.5 = 0.0525, so the viewport keeps 89.5%
					// of the width, centered horizontally; release restores the full rect.
					float size = 0.895f;
					float offsetX = (1.0f - size) * 0.5f;
					cam.rect = new Rect(offsetX, 0f, size, 1f);

					Utility.changeLayer(modelCharacter_, 17);
					setActiveModel(bModelFlag_);
					Utility.setActiveFlagGameObject(pCharaObject, true);
					Utility.setActiveFlagGameObject(pCharaCameraObject, true);
				}
				// Queuing the run-in here overrides any action set before loading finished.
				setMoveAction();
				// Runs even when no character was built, because setShadowColor checks for the
				// shadow joint.
				setShadowColor();

				iStep_ = eStep.Idle;
			} while (false);
			break;
		case eStep.Idle:
			// アクション処理
			switch (action_)
			{
				case eAction.FootworkStart:
					// 立ち止まる
					if (modelAnimation_ != null) {
						changeMotionFtwk();
					}
					setModelPos(modelTargetPos_);
					setModelDir(modelDir_);
					action_ = eAction.Footwork;
					break;
				case eAction.MoveStart:
					// 左から右にフレームアウトして走ってくる
					modelPos_ = modelTargetPos_;
					// Example: with a screen width of 1280 and target x of 100, the start x is 100
					// + 640 + 300 = 1040 and the velocity is (100 - 1040) / 0.25 = -3760 per
					// second, so the model reaches the target in 0.25 s.
					modelPos_.x += SystemManager.getScreenWidth() * 0.5f + 300f;
					modelPosVelocity_.Set((modelTargetPos_.x - modelPos_.x) / modelMoveTime_, 0f, 0f);
					setModelPos(modelPos_);
					setModelDir(modelDir_);
					if (modelAnimation_ != null) {
						changeMotionMove();
					}
					action_ = eAction.Move;
					break;
				case eAction.Move:
					// 右に走ってくる
					if (modelPos_.x > modelTargetPos_.x) {
						modelPos_ += modelPosVelocity_ * Time.deltaTime;
						// Clamps any overshoot from a long frame so that the model stops exactly
						// on the target.
						if (modelPos_.x <= modelTargetPos_.x) {
							modelPos_.x =  modelTargetPos_.x;
						}
						setModelPos(modelPos_);
					} else {
						action_ = eAction.FootworkStart;
					}
					break;
			}
			// 回転処理
			if (iStepMotion_ == eStepMotion.Ftwk
				&& rotationFlag) {
				modelDir_ -= MODEL_DIR_SPD_PER_SEC * Time.deltaTime;
				// Wraps below zero; for example, 0.5 - 82 * 0.016 = -0.812 becomes 359.188.
				if (modelDir_ < 0f) {
					modelDir_ += 360f;
				}
				setModelDir(modelDir_);
			}
			break;
		default:
			break;
		}
		switch (iStepMotion_)
		{
			case eStepMotion.Ftwk:
				break;
			case eStepMotion.Move:
				break;
			default:
				break;
		}

		base.update();	
	}
	
	// 解放
	public override void release()
	{
		// The frame objects are looked up again by name, so release does not depend on load having
		// completed.
		GameObject pFrameObject = ResourceManager.getLoadedGameObject("MyPage3dRoot");
		GameObject pCharaObject = Utility.getGameObject(pFrameObject, "Character");
		GameObject pCharaCameraObject = Utility.getGameObject(pFrameObject, "CharacterCamera");

		Utility.setActiveFlagGameObject(pCharaObject, false);
		Utility.setActiveFlagGameObject(pCharaCameraObject, false);
		if (null != modelCharacter_) {
			Utility.DestroyImmediate(modelCharacter_);
			modelCharacter_ = null;
		}
		if (null != modelWeaponLeft_) {
			Utility.DestroyImmediate(modelWeaponLeft_);
			modelWeaponLeft_ = null;
		}
		if (null != modelWeaponRight_) {
			Utility.DestroyImmediate(modelWeaponRight_);
			modelWeaponRight_ = null;
		}
		if (null != modelWeaponEx1_) {
			Utility.DestroyImmediate(modelWeaponEx1_);
			modelWeaponEx1_ = null;
		}
		if (null != modelWeaponEx2_) {
			Utility.DestroyImmediate(modelWeaponEx2_);
			modelWeaponEx2_ = null;
		}
		// Frees every id registered in initialize, including clips whose loads were never turned
		// into objects.
		resourceIdContainer_.ReleaseResourceAll();

		Camera cam = pCharaCameraObject.GetComponent<Camera>();
		cam.rect = new Rect(0f, 0f, 1f, 1f);
		
		base.release();
	}
	
	private void setModelPos(Vector3 pos)
	{
		if (modelCharacter_ != null) {
			modelCharacter_.transform.localPosition = pos;
		}
	}
	
	/// <summary>
	/// Also re-aims the shadow, which counter-rotates by modelDir_ instead of dirY.
	/// </summary>
	private void setModelDir(float dirY)
	{
		if (modelCharacter_ != null) {
			modelCharacter_.transform.localRotation = Quaternion.Euler(0f, dirY, 0f);
		}
		setShadowDir();
	}
	
	private void setModelScale(Vector3 scale)
	{
		if (modelCharacter_ != null) {
			modelCharacter_.transform.localScale = scale;
		}
	}

	/// <summary>
	/// Example: a packed value of 123456 with rate 1 gives 123456 / 100000 = 1.23456.
	/// </summary>
	public float getScale( ulong scale_posy, float scaleRate = 1.0f ){
		return (float)scale_posy/100000.0f*scaleRate;
	}

	/// <summary>
	/// Both divisions are integer divisions; for example, 123456 gives 1 * 10000 - 12345 = -2345.
	/// </summary>
	public float getPosY( ulong scale_posy ){
		float ret = 0f;
		ret = (float)(scale_posy/100000);
		return ret * 10000.0f - (float)( scale_posy/10 );
	}

	// モデルの表示を切り替え
	private void setActiveModel(bool bDisp)
	{
		if (null != modelCharacter_) {
			Utility.setActiveFlagGameObjectInChildren(modelCharacter_, bDisp);
		}
	}

	// 影色を設定
	private void setShadowColor()
	{
		if (jointShadow_ != null) {
			Common.GlobalWork.SetModelShadowColor(jointShadow_, (Common.GlobalWork.CharaAttr)attribute_);
		}
	}
	// 影方向を設定
	private void setShadowDir()
	{
		if (jointShadow_ != null) {
			// Tilts the shadow -8 degrees on X and turns it by the negative of modelDir_ around Y.
			jointShadow_.transform.localRotation = Quaternion.Euler(-8f, -modelDir_, 0);
		}
	}

	// 表情を切り替える
	private void changeFace(Common.GlobalWork.FaceType face)
	{
		// Only the first material whose lower-cased name contains "face" gets the texture offset
		// for the given face type.
		if ((null != jointModel_) && (null != jointModel_.renderer) && (jointModel_.renderer.materials != null)) {
			for (int i = 0; i < jointModel_.renderer.materials.Length; i++) {
				if (jointModel_.renderer.materials[i].name.ToLower().Contains("face")) {
					jointModel_.renderer.materials[i].mainTextureOffset = Common.GlobalWork.s_faceOffset[(int)face];
					break;
				}
			}
		}
	}

	// モーション切り替え（ウエイト）
	private void changeMotionFtwk()
	{
		modelAnimation_.wrapMode = WrapMode.Loop;
		modelAnimation_.CrossFade(motion_fw_name, 0.2f);
		modelAnimation_[motion_fw_name].time = 0f;
		Utility.setAnimationSpeed(modelAnimation_, 1.0f);
		changeFace(Common.GlobalWork.FaceType.Default);
		iStepMotion_ = eStepMotion.Ftwk;
	}
	// モーション切り替え（フレームアウト移動）
	private void changeMotionMove()
	{
		modelAnimation_.wrapMode = WrapMode.Loop;
		modelAnimation_.CrossFade(motion_move_name, 0.2f);
		modelAnimation_[motion_move_name].time = 0f;
		Utility.setAnimationSpeed(modelAnimation_, 1.0f);
		changeFace(Common.GlobalWork.FaceType.Default);
		// Leaving Ftwk stops the spin in update while the run clip plays.
		iStepMotion_ = eStepMotion.Move;
	}

	//----------------------------------------------
	// 外部からの操作
	//----------------------------------------------
	// 位置を設定
	public void setPosition(Vector3 pos)
	{
		// Takes effect at the next action start, or during a run-in as its new end point.
		modelTargetPos_ = pos;
	}
	// 位置を設定
	public void setPosition(float x, float y, float z)
	{
		modelTargetPos_.Set(x, y, z);
	}
	// 向きを設定
	public void setDirection(float dirY) {
		// Becomes the starting angle of the spin and the angle applied at the next action start.
		modelDir_ = dirY;
	}
	// アクション状態に更新する
	public void setFootworkAction()
	{
		// On the next Idle update, the model snaps to the target and switches to the footwork
		// clip.
		action_ = eAction.FootworkStart;
	}
	// アクション状態に更新する
	public void setMoveAction()
	{
		// Restarts the run-in from the offset start position.
		action_ = eAction.MoveStart;
	}
	// 回転フラグを設定
	public void setRotationFlag(bool flag) {
		// When false, the model keeps its current angle during footwork.
		rotationFlag = flag;
	}
}
