/*
 * Spawns particle effects by cloning cached prefab instances, places each clone under one of three
 * scene roots, and destroys it once all its particle systems have stopped. InitEffect loads one
 * inactive template per effect number and caches it. CreateEffect clones that template, offsets
 * it, starts its particles, tracks it and plays its sound. Update runs each frame: it removes
 * finished effects and moves both effect cameras with the camera root so they shake like the other
 * cameras. Init must run first, because it finds the scene objects and reads the camera size that
 * later calls use.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEffectManager : GameManagerBase {

	/// <summary>
	/// Chooses the transform a new effect is parented to and the layer it gets; see the switch in
	/// CreateEffect.
	/// </summary>
	public enum ParentType {
		EffectRoot,
		Cockpit,
		EffectCamera,
	}

	/// <summary>
	/// One live effect clone: its root object, the particle systems found under it at spawn, and
	/// whether any of them loops, so StopLoopEffect can find it.
	/// </summary>
	class EffectData {

		public	GameObject obj;
		public	ParticleSystem[]	particleList;
		public	bool				loop;
	}

	GameObject m_cameraRoot;
	GameObject m_effectCamera;
	GameObject m_effectRoot;
	GameObject m_cockpitEffectCamera;
	GameObject m_cockpitEffectRoot;

	/// <summary>
	/// Inactive templates keyed by effect number, filled lazily by InitEffect and destroyed in
	/// Release.
	/// </summary>
	Dictionary<int, GameObject>		m_originalObject;

	/// <summary>
	/// Live clones, appended by CreateEffect and removed by Update once none of their particle
	/// systems is playing.
	/// </summary>
	List<EffectData>		m_effectList;

	GameCharaManager		m_charaManager = null;

	Vector3 m_cameraPos;
	GameResourceManager m_resourceManager;

	//! @note Canvasを親にしたときのカメラの設定
	float m_startCameraScale = 4.0f;

	public GameEffectManager() {
		m_originalObject = new Dictionary<int, GameObject>();
		m_effectList = new List<EffectData>();
	}

	/// <summary>
	/// Converts a character position into effect-root space by scaling x and y by the starting
	/// orthographic size and dividing by the root's world scale; z is unchanged. With size 4 and
	/// lossy scale 0.01, x = 2 becomes 2 * 4 / 0.01 = 800.
	/// </summary>
	public Vector3 CharaGlobalToUIPoint(Vector3 pos)
	{
		pos.x = pos.x * m_startCameraScale / m_effectRoot.transform.lossyScale.x;
		pos.y = pos.y * m_startCameraScale / m_effectRoot.transform.lossyScale.y;
		return pos;
	}

	public override void Init()
	{
		m_resourceManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager;

		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;

		// These hierarchy paths must exist in the loaded scene, because the other methods
		// dereference the objects found here.
		m_cameraRoot = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/CameraRoot");
		m_effectCamera = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/CameraRoot/EffectCamera");
		m_effectRoot = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/ObjRoot/EffectRoot");
		m_cockpitEffectCamera = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/CameraRoot/CockpitEffectCamera");
		m_cockpitEffectRoot = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/ObjRoot/CockpitEffectRoot");

		// Read once here; CharaGlobalToUIPoint keeps this value even if the camera's size changes
		// later.
		m_startCameraScale = m_effectCamera.camera.orthographicSize;
	}

	public override void Update()
	{
        // Walks backwards so RemoveAt does not shift entries that are still to be visited.
        for (int i=m_effectList.Count-1; i>=0; --i) {
			EffectData data = m_effectList[i];

			//! @note すべてのパーティクルを終了待ち
			bool bAllEnd = true;
			// An effect is finished only when none of its systems is playing, so an effect with no
			// particle systems is destroyed on its first check.
			for(int nowParIdx = 0; nowParIdx < data.particleList.Length ; ++nowParIdx)
			{
				ParticleSystem par = (ParticleSystem)data.particleList[nowParIdx];
				if(par.isPlaying)
				{
					bAllEnd = false;
					break;
				}
			}

			if(bAllEnd) {
                m_effectList.RemoveAt(i);
                Object.Destroy(data.obj);
                continue;
            }
        }

		// エフェクトのカメラはローカル原点から動いているので (おそらくあれは放射状に展開する表示を実現するためのハックのはず)、
		// 他のカメラと同じ様にシェイクしないので、カメラのローカル座標を外側に強制的に飛ばすことで同等の効果を得る。
		m_effectCamera.transform.localPosition = m_cameraRoot.transform.localPosition * (m_effectCamera.camera.orthographicSize - 1.0f);
		// The offset grows with the camera's size: with orthographic size 5 and the camera root at
		// (0.2, 0, 0), the camera moves to (0.8, 0, 0), and size 1 leaves it at its origin.
		m_cockpitEffectCamera.transform.localPosition = m_cameraRoot.transform.localPosition * (m_cockpitEffectCamera.camera.orthographicSize - 1.0f);
	}

	/// <summary>
	/// Returns true if a template already exists or is created now, and false if the resource id
	/// gives no prefab; a failed load is not cached, so it is tried again on each call.
	/// </summary>
	public bool InitEffect(int effectNo)
	{
		if (m_originalObject.ContainsKey(effectNo)) {
			return true;
		}

		Object prefab = ResourceManager.getPrefab(m_resourceManager.GetEffectId(effectNo));
		if (prefab == null) {
			return false;
		}

		GameObject obj = Object.Instantiate(prefab) as GameObject;
		// The template sits on layer 19 and stays inactive, so its particles only play in clones.
		Utility.changeLayer(obj, 19);
		obj.SetActive(false);
		m_originalObject[effectNo] = obj;

        return true;
	}

	/// <summary>
	/// Picks a local position from the target side and character, then spawns under the effect
	/// root. Side None gives the centre, a named character gives its joint rescaled by
	/// CharaGlobalToUIPoint, and otherwise Player gets x = 160. Normal and Raid modes use height
	/// 50; other modes use 90.
	/// </summary>
	public void CreateEffect(int effectNo, Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, bool reverse = false, Common.GlobalWork.JointType joint = Common.GlobalWork.JointType.Effect)
	{
 		Vector3	pos;
		// Side is checked before the character id, so None still centres the effect even when a
		// character is named.
		if(partySide == Common.GlobalWork.PartySideType.None)
		{// どちらでもない場合は中心へ
			if(Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
			{
				pos = new Vector3(0f, 50f, 0f);
			}
			else
			{
				pos = new Vector3(0f, 90f, 0f);
			}
		}
		else if(partyCharaId != Common.GlobalWork.PartyCharaID.None)
		{// キャラIDが指定されている場合はキャラ上に
			pos = m_charaManager.GetCharaJointPosVector3(partySide, partyCharaId, joint, true);
			//非ターゲットエフェクト対応
			pos = CharaGlobalToUIPoint(pos);
			// 実寸を見てもわからないので、奥行きは15000固定というのが厄介だ・・
			// カメラを動かして手動で拡張するとその分奥行きは動くので、実値から逆算は不可能・・
			pos.z = pos.z / 15000.0f;
		}
		else if(partySide == Common.GlobalWork.PartySideType.Player)
		{// 味方側
			if(Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
			{
				pos = new Vector3(160f, 50f, 0f);
			}
			else
			{
				pos = new Vector3(160f, 90f, 0f);
			}
		}
		else
		{// 敵側
			// Reached for any side other than None and Player when no character id is given.
			if(Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
			{
				pos = new Vector3(-160f, 50f, 0f);
			}
			else
			{
				pos = new Vector3(-160f, 90f, 0f);
			}
		}

		Vector3 rot;
		// reverse turns the effect 180 degrees about y, on top of the template's own rotation.
		if (reverse) {
			rot = new Vector3(0, 180, 0);
		}
		else {
			rot = new Vector3(0, 0, 0);
		}

		CreateEffect(effectNo, pos, rot, ParentType.EffectRoot);
	}

    /// <summary>
    /// Does nothing when the screen turns effects off. When battle effects are off, it plays only
    /// the effect's sound. Otherwise it clones, parents, offsets and activates the template, starts
    /// its particles and tracks the clone until Update destroys it.
    /// </summary>
    public void CreateEffect(int effectNo, Vector3 pos, Vector3 rot, ParentType parentType)
	{
		// エフェクトが非表示設定ならここで終了.
		if (Game.Utility.s_gameScreen.IsEffectOff()) {
			return;
		}

		if(Common.GlobalWork.GetBattleEffectFlag() == false)
		{// エフェクト表示自体をオフにしている場合は、専用SEを鳴らすために
		 // ここでSEを鳴らして終了する。逆にエフェクトオフの時にSEも鳴らさない設定もありえるので、
		 // 処理位置は上に貼っておく。

			Adx2CueID.CueID seNo = Common.GlobalWork.GetEffectSeNo(effectNo);
			if(seNo != Adx2CueID.CueID.CRI_CUE_ID_NONE)
			{
				SystemManager.getSoundManager().PlaySe(seNo);
			}

			return;
		}

		// A missing prefab ends the call without any sound.
		if (!InitEffect(effectNo)) {
			return;
		}

		GameObject obj = Object.Instantiate(m_originalObject[effectNo]) as GameObject;

		// Read before reparenting and added to the request, so a prefab's authored offset is kept:
		// a template at (0, 10, 0) with pos (160, 50, 0) ends at (160, 60, 0).
		Vector3 addPos = obj.transform.localPosition;
		Vector3 addRot = obj.transform.localRotation.eulerAngles;

		// Cockpit clones go on layer 15 and the other two parents use layer 19.
		switch(parentType) {
		case ParentType.EffectRoot:
			obj.transform.parent = m_effectRoot.transform;
			Utility.changeLayer(obj, 19);
			break;
		case ParentType.Cockpit:
			obj.transform.parent = m_cockpitEffectRoot.transform;
			Utility.changeLayer(obj, 15);
			break;
		case ParentType.EffectCamera:
			obj.transform.parent = m_effectCamera.transform;
			Utility.changeLayer(obj, 19);
			break;
		}

		obj.transform.localPosition = addPos + pos;
		// Euler angles are added component-wise rather than composed as rotations.
		obj.transform.localRotation = Quaternion.Euler(addRot + rot);

		obj.SetActive(true);

		EffectData data = new EffectData();
		data.obj = obj;
		// Collected once; systems added to the object later are not checked by Update.
		data.particleList = obj.GetComponentsInChildren<ParticleSystem>();
		data.loop = false;
		for(int nowParIdx = 0; nowParIdx < data.particleList.Length; ++nowParIdx)
		{
			data.particleList[nowParIdx].Play();

			// ループがあるかどうか.
			if (data.particleList [nowParIdx].loop) {
				data.loop = true;
			}
		}

		m_effectList.Add(data);

		//! @note SE再生	
		Adx2CueID.CueID newSeNo = Common.GlobalWork.GetEffectSeNo(effectNo);
		if(newSeNo != Adx2CueID.CueID.CRI_CUE_ID_NONE)
		{
			SystemManager.getSoundManager().PlaySe(newSeNo);
		}
	}

	/// <summary>
	/// Returns the shared cached template itself, not a clone, or null if no prefab exists; Release
	/// destroys it.
	/// </summary>
	public GameObject GetEffectResource(int effectNo)
	{
		if (!InitEffect(effectNo)) {
			return null;
		}

		return m_originalObject[effectNo];
	}


	/// <summary>
	/// Only the main effect camera is toggled; the cockpit effect camera is unaffected.
	/// </summary>
	public void SetCameraEnable(bool enable) {
		m_effectCamera.camera.enabled = enable;
	}

	/// <summary>
	/// Stops every system of each tracked effect that has at least one looping system; Update then
	/// destroys these effects once nothing in them is playing.
	/// </summary>
	public void StopLoopEffect()
	{
		for (int i=m_effectList.Count-1; i>=0; --i) {
			EffectData data = m_effectList[i];

			// ループがあるかどうか.
			if (data.loop) {
				foreach(ParticleSystem particle in data.particleList) {
					particle.Stop();
				}
			}
		}		
	}

	public GameObject GetEffectCameraObj() {

		return m_effectCamera;
	}


    /// <summary>
    /// Destroys all live clones first, then the cached templates, and sets both collections to
    /// null.
    /// </summary>
    public override void Release()
    {
        foreach (EffectData data in m_effectList) {
            Object.Destroy(data.obj);
        }
        m_effectList = null;

        foreach (KeyValuePair<int, GameObject> pair in m_originalObject) {
            Object.Destroy(pair.Value);
        }
        m_originalObject = null;
    }

}
