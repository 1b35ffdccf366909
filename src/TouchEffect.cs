/*-----------------------------------------------------------
 * 概    要：ユーザのタッチに対してエフェクトを出すクラス
------------------------------------------------------------*/
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a particle effect wherever a new touch starts, drawn by its own orthographic camera above
/// the other cameras. initialize builds that camera object, which is kept across scene loads, and
/// requests the effect prefab. update then polls the load and keeps an inactive template instance
/// under the camera. In the Main phase it clones that template at each touch start and destroys
/// clones whose particle systems have all stopped. initialize must run before update, because
/// update reads the camera object and resource id it sets.
/// </summary>
public class TouchEffect : BaseObject {

	//操作説明↓
	public override void initialize() {
		//カメラのGameObjectつくって
		this.m_touchEffectCameraObject = new GameObject("TouchEffectCamera");
		Object.DontDestroyOnLoad(this.m_touchEffectCameraObject);
		// Layer 20 matches the camera's culling mask and the layer given to each clone, so only
		// this camera renders the effects.
		this.m_touchEffectCameraObject.layer = 20;

		//ポーズのときに引き伸ばされるようにスケールを設定して
		float nowScreenWidth = Screen.width;
		float nowScreenHeight = Screen.height;
		float standardScreenWidth = SystemManager.getScreenWidth();
		float standardScreenHeight = SystemManager.getScreenHeight();
		float rateWidth = nowScreenWidth / standardScreenWidth;
		float rateHeight = nowScreenHeight / standardScreenHeight;
		// For example, a width ratio of 1.2 and a height ratio of 1.0 give an m_rate of 1.2.
		this.m_rate = rateWidth / rateHeight; //縦か横か小さい方に合わされる
		// With orthographic size 4 the view is 8 units high, so with an m_rate of 1 a local offset
		// of one standard screen height spans the full view.
		float scaleNum = this.m_rate * 4f /*カメラに高さ、幅共に8*/ * 2 /*倍*/ / SystemManager.getScreenHeight();
		this.m_touchEffectCameraObject.transform.localScale = new Vector3(scaleNum, scaleNum, 1f);

		//カメラを設定して
		Camera tempCamera = this.m_touchEffectCameraObject.AddComponent<Camera>();
		// Clearing only depth at camera depth 100 draws the effects over whatever lower-depth
		// cameras rendered.
		tempCamera.clearFlags = CameraClearFlags.Depth;
		tempCamera.depth = 100f;
		tempCamera.cullingMask = 1 << 20;
		tempCamera.nearClipPlane = -2;
		tempCamera.farClipPlane = 100f;
		tempCamera.orthographic = true;
		tempCamera.orthographicSize = 4f;

		//エフェクトをロードする
		this.m_resourceId = ResourceManager.requestLoad("Effect/Effect02008", EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false);
		this.m_phase = Phase.Load;
	}
	
	public override void update() {
		switch (this.m_phase) {
		case Phase.Load:
			if (ResourceManager.isLoaded(this.m_resourceId)) {
				// Instantiated once and kept inactive, this copy serves as the template for every
				// touch.
				this.m_touchEffect = Object.Instantiate(ResourceManager.getPrefab(this.m_resourceId)) as GameObject;
				this.m_touchEffect.transform.parent = this.m_touchEffectCameraObject.transform;
				this.m_touchEffect.SetActive(false);
				this.m_phase = Phase.Main;
			}
			break;

		case Phase.Main:
			{
				//削除
				for (int i = this.m_effectList.Count - 1; i >= 0; i--) {
					EffectData temp = this.m_effectList[i];
					bool isDestroy = true;

					foreach (ParticleSystem particle in temp.particleList) {
						if (particle.isPlaying) {
							isDestroy = false;
							break;
						}
					}

					// A clone with no ParticleSystem also counts as finished and is removed on the
					// next Main update.
					if (isDestroy) {
						this.m_effectList.Remove(temp);
						Object.Destroy(temp.obj);
					}
				}

				//エフェクト発生
				InputManager inputManager = SystemManager.getInputManager();
				if (inputManager.isTouchStart()) {
					GameObject tempObj = (GameObject)Object.Instantiate(this.m_touchEffect);
					tempObj.transform.parent = this.m_touchEffectCameraObject.transform;

					//位置を調整する
					float resultX = inputManager.getTouchStartPositionRate().x - SystemManager.getScreenWidth() * 0.5f;
					// Moves the origin to the screen centre and makes Y point up. For example,
					// with a standard height of 640 and an m_rate of 1, a y of 0 gives 320.
					float resultY = (-inputManager.getTouchStartPositionRate().y + SystemManager.getScreenHeight() * 0.5f) / this.m_rate;
					tempObj.transform.localPosition = new Vector3(resultX, resultY, 0f);
					// Reparenting keeps the world pose, so the template's local rotation and scale
					// are copied to match it under the same parent.
					tempObj.transform.localRotation = this.m_touchEffect.transform.localRotation;
					tempObj.transform.localScale = this.m_touchEffect.transform.localScale;
                    tempObj.SetActive(true);

					Utility.changeLayer(tempObj, 20);

					EffectData newData = new EffectData();
					newData.obj = tempObj;
					// The systems are cached so the removal loop can check isPlaying without
					// searching the clone again.
					newData.particleList = tempObj.GetComponentsInChildren<ParticleSystem>();

					foreach (ParticleSystem particle in newData.particleList) {
						particle.Play();
					}
					
					this.m_effectList.Add(newData);
				}
			}
			break;
		}
	}

	private enum Phase {
		Load,
		Main,
	}

	private class EffectData{
		public GameObject obj;
		public ParticleSystem[] particleList;
	}

	private GameObject m_touchEffectCameraObject; //カメラつきのGameObject
	private GameObject m_touchEffect; //上で操作するプレファブ
	private float m_rate;

	private Phase m_phase;
	private uint m_resourceId;

	private List<EffectData> m_effectList = new List<EffectData>();
}
