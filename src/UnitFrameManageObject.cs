/*
 * Keeps a shared unit-frame UI object active while it has users, and keeps a pool of cloned unit
 * icons. initialize sets up the managed parts and rescales the icon parts to the IconFrame widget
 * size. It also disables input on the icon background, hides everything but the unit root, and
 * records the active state of the icon root's child tree. UseStart and UseEnd count users: going
 * from zero to one user activates the object, and going back to zero deactivates it.
 * CreateIconObject takes a cached icon or clones the icon root, and ReleaseIconObject resets an
 * icon and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unit枠管理クラス.
/// </summary>
public class UnitFrameManageObject : Base2DObject {
	/// <summary>
	/// Unit枠使用Work.
	/// </summary>
	public class UseWork {
	}
	/// <summary>
	/// Unit枠使用Work（ローカル）.
	/// </summary>
	private class UseWorkLocal : UseWork {
		/// <summary>
		/// 管理済みか.
		/// </summary>
		public bool		managed;
		/// <summary>
		/// 管理オブジェクト.
		/// </summary>
		public UnitFrameManageObject	manageObject;

		public UseWorkLocal() {
		}

		/// <summary>
		/// Runs on the finalizer thread whenever the work is collected, so an unreturned work still
		/// lowers the use count, on the main thread; the managed flag stops a double decrement after
		/// an explicit UseEnd.
		/// </summary>
		~UseWorkLocal() {
			if ((managed) &&
				(manageObject != null)) {
				// The main-thread call runs only if both fields are still set. Between them,
				// UseStart and UseEnd decide whether an uncollected work is counted.
				SystemManager.mainThreadCall(() => manageObject.UseEnd(this));
			}
		}
	}

	private int			useCount_;				// 使用数のカウント.
	private Vector3		defaultIconScale_;		// アイコンのデフォルトスケール.

	/// <summary>
	/// アイコンのデフォルトスケール.
	/// </summary>
	public Vector3 defaultIconScale {
		get { return defaultIconScale_; }
	}

	// 基準サイズで正規化するアイコンのパーツ（処理順）
	private static readonly EUi00UnitObject[] iconScaleTargets_ = {
		EUi00UnitObject.IconPlateEffect,
		EUi00UnitObject.IconFrame,
		EUi00UnitObject.IconBg,
		EUi00UnitObject.IconTexture,
		EUi00UnitObject.IconCardType,
		EUi00UnitObject.IconRarity,
		EUi00UnitObject.IconUnderText,
		EUi00UnitObject.IconUnderText2,
		EUi00UnitObject.IconUpperText,
		EUi00UnitObject.IconUpperNumText,
		EUi00UnitObject.IconFilter,
		EUi00UnitObject.IconNewText,
		EUi00UnitObject.IconFavorite,
		EUi00UnitObject.IconBoost,
		EUi00UnitObject.IconEquip,
		EUi00UnitObject.IconBadge,
		EUi00UnitObject.IconMark,
	};

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void initialize() {
		base.initialize();
		setupManageObjects(DefineUi.szUi00UnitObjectName);

		// アイコンの各パーツを基準サイズで正規化する
		UIWidget baseWidget = getManageGameObject((int)EUi00UnitObject.IconFrame).GetComponent<UIWidget>();
		// The scale is the reciprocal of the frame size, so a part's offset becomes a fraction of
		// the frame. For example, a frame of width 100 and height 80 gives x 0.01, y 0.0125, and z
		// their mean, 0.01125.
		Vector3 iconScale = new Vector3(1f / baseWidget.width, 1f / baseWidget.height, 1f);
		iconScale.z = (iconScale.x + iconScale.y) * 0.5f;

		for (int index = 0; index < iconScaleTargets_.Length; index++) {
			GameObject part = getManageGameObject((int)iconScaleTargets_[index]);
			Vector3 position = part.transform.localPosition;
			float offsetX = 0f;
			Vector3 partScale = iconScale;

			// The badge is shifted 2 units right before scaling and sized to 90% of the other
			// parts. Its position still uses the shared iconScale.
			if (iconScaleTargets_[index] == EUi00UnitObject.IconBadge) {
				offsetX = 2f;
				partScale = iconScale * 0.9f;
			}
			// An x offset of 30 in a frame 100 wide becomes 0.3.
			part.transform.localPosition = new Vector3((position.x + offsetX) * iconScale.x, position.y * iconScale.y, position.z * iconScale.z);
			part.transform.localScale = partScale;
		}

		// This holds the reverse of iconScale: the frame's width and height, with z their mean.
		defaultIconScale_ = new Vector3((float)baseWidget.width, (float)baseWidget.height, 1f);
		defaultIconScale_.z = (defaultIconScale_.x + defaultIconScale_.y) * 0.5f;

		// ボタンの判定は無効にしておく
		GameObject button = getManageGameObject((int)EUi00UnitObject.IconBg);
		// The collider gets zero size and is disabled, and the message and drag components are
		// added if absent but left disabled. As a result, the template background and its clones
		// take no input.
		BoxCollider collider = Utility.getOrAddComponent<BoxCollider>(button);
		collider.size = Vector3.zero;
		collider.enabled = false;
		Utility.getOrAddComponent<UIButtonMessage>(button).enabled = false;
		Utility.getOrAddComponent<UIDragScrollView>(button).enabled = false;

		GameObject toneDown = Utility.findChildObjectPath(getManageGameObject((int)EUi00UnitObject.UnitIconRoot), "UI_unit_tone-down");
		if (toneDown != null) {
			// Unity defers Destroy to the end of the frame, so the snapshot taken in
			// UnitIconDataInit can still list this child. When the snapshot is restored,
			// SetActiveIconChild skips children it cannot find.
			Object.Destroy(toneDown);
		}

		// All managed parts are hidden first, then UnitRoot is shown again. The whole object stays
		// inactive until the first UseStart.
		setManageObjectVisible(false);
		setManageObjectVisible((int)EUi00UnitObject.UnitRoot, true);
		setActiveFlag(false);
		UnitIconDataInit();
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void release() {
		ClearIconCache();
	}

	/// <summary>
	/// ゲーム内で生成したアイコンのキャッシュ破棄
	/// </summary>
	public void ClearIconCache() {
		// Entries are popped from the end. Entries already destroyed compare equal to null in
		// Unity and are just dropped.
		while (iconObjCache_.Count > 0) {
			GameObject cache = iconObjCache_.Last.Value;

			iconObjCache_.RemoveLast();
			if (cache != null) {
				Object.Destroy(cache);
			}
		}
	}

	/// <summary>
	/// 使用開始.
	/// </summary>
	/// <returns>Work</returns>
	public UseWork UseStart() {
		UseWorkLocal work = new UseWorkLocal();
		work.managed = true;
		work.manageObject = this;
		// Only the change from zero users to one activates the object.
		if (useCount_ == 0) {
			setActiveFlag(true);
		}
		useCount_++;

		return work;
	}

	/// <summary>
	///使用終了.
	/// </summary>
	/// <param name="work">使用Work</param>
	public void UseEnd(UseWork work) {
		UseWorkLocal localWork = work as UseWorkLocal;

		// A work not made by UseStart is ignored.
		if (localWork == null) {
			return;
		}
		if (localWork.managed == false) {
			return;
		}
		// Clearing the flag before the decrement makes a second UseEnd, or the finalizer after an
		// explicit end, do nothing.
		localWork.managed = false;
		useCount_--;
		// Once the object is dead, the count still drops but its active flag is left alone.
		if ((isDead() == false) &&
			(useCount_ == 0)) {
			setActiveFlag(false);
		}
	}

	/// <summary>
	/// 指定したオブジェクトがユニットフレームオブジェクトの子オブジェクトか判定
	/// </summary>
	/// <param name="obj">判定対象オブジェクト</param>
	/// <returns></returns>
	public bool IsFamily(GameObject obj) {
		GameObject unitFrameObject = getGameObject();
		// obj must be non-null. The walk starts at obj itself, so the frame object counts as its
		// own family.
		Transform current = obj.transform;

		while (current != null) {
			if (current.gameObject == unitFrameObject) {
				return true;
			}
			current = current.parent;
		}
		return false;
	}

	/// <summary>
	/// ユニットアイコンの表示状態保存用構造体
	/// </summary>
	struct IconVisibleData {
		public string name;
		public bool active;
		public IconVisibleData[] visibleData;
	};

	/// <summary>
	/// Tree of child names and activeSelf values, taken once from UnitIconRoot.
	/// </summary>
	UnitFrameManageObject.IconVisibleData[] iconVisibleData_;							// ユニットアイコンの表示状態保存用
	/// <summary>
	/// LIFO pool of icon clones. Removal is always from the end.
	/// </summary>
	private LinkedList<GameObject> iconObjCache_ = new LinkedList<GameObject>();		// ゲーム内で作成したアイコンのキャッシュ　iPhone4にて生成コストを下げるため
	/// <summary>
	/// Gives clones unique names: Unit_0, Unit_1, and so on.
	/// </summary>
	private int iconCreateCount_;														// アイコントランスフォーム生成カウント

	void UnitIconDataInit() {
		GameObject icon_parent = getManageGameObject((int)EUi00UnitObject.UnitIconRoot);

		iconVisibleData_ = CreateVisibleData(icon_parent.transform);
	}

	// ユニットアイコンの表示状態保存用構造体を作成
	UnitFrameManageObject.IconVisibleData[] CreateVisibleData(Transform parent) {
		int childCount = parent.childCount;

		// A leaf child stores null rather than an empty array, and SetActiveIconChild treats null
		// as no children.
		if (childCount <= 0) {
			return null;
		}

		UnitFrameManageObject.IconVisibleData[]	iconData = new UnitFrameManageObject.IconVisibleData[childCount];

		for (int index = 0; index < childCount; index++) {
			Transform childTransform = parent.GetChild(index);
			GameObject childGameObject = childTransform.gameObject;

			iconData[index].name = childGameObject.name;
			iconData[index].active = childGameObject.activeSelf;
			iconData[index].visibleData = CreateVisibleData(childTransform);
		}
		return iconData;
	}

	// ユニットアイコンのアクティブ状態を事前に保存されたものへ戻す
	void SetActiveIconChild(Transform parent, UnitFrameManageObject.IconVisibleData[] iconVisibleData) {
		if (iconVisibleData == null) {
			return;
		}

		for (int n = 0; n < iconVisibleData.Length; n++) {
			// Children are matched by name, so with duplicate names every entry restores the first
			// match.
			Transform child = parent.Find(iconVisibleData[n].name);
			if (child != null) {
				GameObject childGameObject = child.gameObject;

				Utility.setActiveFlagGameObject(childGameObject, iconVisibleData[n].active);
				SetActiveIconChild(child, iconVisibleData[n].visibleData);
			}
		}
	}

	/// <summary>
	/// Unitアイコン用のオブジェクトを生成し、各座標を原点座標に設定しOBJをアクティブにして返す
	/// </summary>
	/// <returns>Unitアイコン用のオブジェクト</returns>
	public GameObject CreateIconObject() {
		GameObject unitFrameObject;

		// キャッシュが存在すれば、それを再利用する
		while (iconObjCache_.Count > 0) {
			unitFrameObject = iconObjCache_.Last.Value;
			iconObjCache_.RemoveLast();		// Remove
			if (unitFrameObject != null) {
				return unitFrameObject;
			}
		}

		// A new clone is made of the icon root only when no live cached icon remains.
		unitFrameObject = Utility.cloneGameObject(getManageGameObject((int)EUi00UnitObject.UnitIconRoot), "Unit_" + iconCreateCount_, false);
		iconCreateCount_ += 1;

		return unitFrameObject;
	}

	/// <summary>
	/// UnitFrameObject用のオブジェクトを破棄せずにキャッシュに置いておく
	/// </summary>
	/// <param name="obj">[in] 破棄対象のUnitObject</param>
	public void ReleaseIconObject(GameObject obj) {
		if (obj == null) {
			return;
		}
		GameObject unitFrameObject = getManageGameObject((int)EUi00UnitObject.UnitIconRoot);

		// 自身のオブジェクトをCanvasに戻す、戻さないとオプジェクト参照不正
		Utility.setGameObjectHierarchyParent(obj, unitFrameObject);
		iconObjCache_.AddLast(obj);
		obj.SetActive(false);								// 使用しない場合は非アクティブにして置く

		// iPhone4にてアイコンをキャッシングしている場合にテクスチャ参照が残るため、キャッシュ時点で表示状態を戻しテクスチャ参照を削除する
		SetActiveIconChild(obj.transform, iconVisibleData_);
		// Expects a child at this path that carries a UITexture, since the result is used without
		// a null check.
		GameObject whomichi = Utility.findChildObjectPath(obj, "UI_unit_000");
		whomichi.GetComponent<UITexture>().mainTexture = null;
	}
}
