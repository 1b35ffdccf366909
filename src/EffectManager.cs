/*
 * Tracks particle effect instances and the prefab loads they are made from. Load requests a prefab
 * through ResourceManager and keeps the returned handle in a 59-slot list indexed by
 * EEffectResource. Create and CreateOneShot instantiate that prefab, register an SParticle under a
 * new id, and Play, Stop, Pause, Delete and the setters find the entry by that id. Update flags
 * one-shot entries whose particles have ended and LateUpdate destroys and removes the flagged
 * ones, so both must run every frame for one-shots to be cleaned up. Close releases a prefab
 * handle, and CloseAll releases every handle and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
// クラス名：EffectManager
//
// 説明：エフェクトを制御するマネージャクラス
//=============================================================================
public class EffectManager
{
	/// <summary>
	/// A value type, so changing a field of a listed entry means reading a copy, changing it and
	/// writing it back. bOneshot chooses whether Update may flag the entry, and bAutoDelete is the
	/// flag that Update sets and LateUpdate reads.
	/// </summary>
	public struct SParticle
	{
		public GameObject		obj;
		public uint				uiId;
		public EEffectResource	effectId;
		public bool				bOneshot;
		public bool				bAutoDelete;
	};

	/// <summary>
	/// Entries are appended on creation and removed by LateUpdate, Delete or CloseAll.
	/// </summary>
	private List<SParticle> m_ParticleList;

	/// <summary>
	/// One slot per effect id, where 0 means no load has been requested and any other value is the
	/// handle from ResourceManager.requestLoad.
	/// </summary>
	private List<uint> m_effectResourceIdList;
	/// <summary>
	/// Static, so ids come from one counter shared by every EffectManager instance. The
	/// pre-increment in Create makes the first id 1.
	/// </summary>
	private static uint		s_m_uiId		= 0;		// パーティクルの固有ID保持用

	public EffectManager()
	{
		m_ParticleList = new List<SParticle>();
		
		m_effectResourceIdList = new List<uint>();
		// The slot count 59 is repeated as the bound in Load, isLoaded, Close, CloseAll and
		// getEffectResource, so all of them must change together.
		for( int i=0; i<59; i++ ){
			m_effectResourceIdList.Add(0);
		}
	}

	//=============================================================================
	// 関数名：Update
	//
	// 説明：定期処理(Updateに入れて処理して下さい)
	//=============================================================================
	public void Update()
	{
		// パーティクルが終了していたら削除処理する
		for( int i=0; i<m_ParticleList.Count; i++ ){
			// Only one-shot entries are examined here, so entries from Create stay listed until
			// Delete or CloseAll.
			bool bChkAutoDelete = false;

			if( m_ParticleList[i].bOneshot ){
				// A one-shot is treated as finished in three cases: its object is gone, it has no
				// ParticleSystem in its children, or that ParticleSystem is no longer alive.
				if( null == m_ParticleList[i].obj ){
					bChkAutoDelete = true;
				} else {
					ParticleSystem ps = m_ParticleList[i].obj.GetComponentInChildren<ParticleSystem>();
					if( null == ps ){
						bChkAutoDelete = true;
					} else {
						if( false == ps.IsAlive()){
							bChkAutoDelete = true;
						}
					}
				}
			}

			if( bChkAutoDelete ){
				// The write-back is needed because m_ParticleList[i] returns a copy of the struct.
				SParticle modifyData	= m_ParticleList[i];
						  modifyData.bAutoDelete = true;
				m_ParticleList[i] = modifyData;
			}
		}
	}

	//=============================================================================
	// 関数名：LateUpdate
	//
	// 説明：定期処理(LateUpdateに入れて処理して下さい)
	//=============================================================================
	public void LateUpdate()
	{
		// パーティクルが終了したら削除する
		for( int i=m_ParticleList.Count-1; i>=0; i-- ){
			// The loop runs backwards so that RemoveAt shifts only entries that were already
			// visited.
			if( m_ParticleList[i].bAutoDelete ){
				Utility.DestroyImmediate(m_ParticleList[i].obj);
				m_ParticleList.RemoveAt(i);
			}
		}
	}

	//=============================================================================
	// 関数名：AutoDelete
	//
	// 説明：自動削除判定
	//
	// 戻り値：bool		true 削除可能。false 削除できない
	//=============================================================================
	private bool AutoDelete( SParticle data )
	{
		if( data.bAutoDelete ){
			return true;
		}
        
        return false;
    }

	//=============================================================================
	// 関数名 : load()
	//
	// 説明 : プレハブのロード
	//
	// 引数 : effectId プレハブID
	//
	//=============================================================================
	public void Load( EEffectResource effectId )
	{
		// Out-of-range ids and ids already requested return without a new request, so calling Load
		// twice for the same id is harmless.
		int	i_effectId	= (int)effectId;

		// IDが存在するか
		if( i_effectId >= 59 ){
			return;
		}
		// ロード済み
		if( m_effectResourceIdList[i_effectId] != 0 ){
			return;
		}
		m_effectResourceIdList[i_effectId] = ResourceManager.requestLoad( DefineEffect.szEffectFileName[i_effectId] ,EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE ,false );

	}
	//=============================================================================
	// 関数名 : isLoaded()
	//
	// 説明 : プレハブのロード完了チェック
	//
	// 引数 : effectId プレハブID
	//
	// 戻り値 : bool
	//==============================================================================
	public bool isLoaded( EEffectResource effectId )
	{
		int	i_effectId	= (int)effectId;

			// IDが存在するか
		if( i_effectId >= 59 ){
			// Out-of-range ids and ids never requested both report true, so a loop waiting on
			// isLoaded does not stall on them. Only requested ids ask ResourceManager.
			return true;
		}
		// 未ロード
		if( m_effectResourceIdList[i_effectId] == 0 ){
			return true;
		}
		return ResourceManager.isLoaded(m_effectResourceIdList[i_effectId]);
	}
	//=============================================================================
	// 関数名 : close()
	//
	// 説明 : プレハブの解放
	//
	// 引数 : effectId プレハブID
	//
	//=============================================================================
	public void Close( EEffectResource effectId )
	{
		int	i_effectId	= (int)effectId;
		// IDが存在するか
		if( i_effectId >= 59 ){
			return;
		}
		// 未ロード
		if( m_effectResourceIdList[i_effectId] == 0 ){
			return;
		}
		// The slot is zeroed after the release, so a second Close does nothing and a later Load
		// issues a fresh request.
		ResourceManager.release(m_effectResourceIdList[i_effectId], true);
		m_effectResourceIdList[i_effectId] = 0;
	}
	//=============================================================================
	// 関数名 : CloseAll()
	//
	// 説明 : プレハブの一括解放
	//
	// 引数 : プレハブ全般
	//
	//=============================================================================
	public void CloseAll()
	{
		// 全部の解放
		int numEffect = 59;
		// Casts every index from 0 to 58 to EEffectResource and closes it, so every requested
		// prefab is released.
		for (int i = 0; i < numEffect; i++)
		{
			Close((EEffectResource)i);
		}
		// The entries are dropped without DestroyImmediate, so the objects they point to are no
		// longer tracked by this manager.
		m_ParticleList.Clear();
	}
	//=============================================================================
	// 関数名 : GetEffectResource()
	//
	// 説明 : エフェクトプレハブの取得
	//
	// 引数 : effectId プレハブID
	//
	// 戻り値 : GameObject プレハブデータ(使っちゃダメ!!)
	//=============================================================================
	private GameObject getEffectResource( EEffectResource effectId )
	{
		GameObject		pResource;
		int i_effectId = (int)effectId;

		// IDが存在するか
		if( i_effectId >= 59 ){
			return null;
		}
		if( m_effectResourceIdList[i_effectId] == 0 ){
			return null;
		}
		// Returns a new instance of the loaded prefab on each call, or null when the id is out of
		// range or was never loaded.
		Object pPrefab = ResourceManager.getPrefab(m_effectResourceIdList[i_effectId]);

		pResource = Object.Instantiate(pPrefab) as GameObject;
		
		return( pResource );
	}
	//=============================================================================
	// 関数名 : CreateEffect()
	//
	// 説明 : エフェクトの生成
	//
	// 引数 : effectId			エフェクトID
	//        pParent			ペアレント保持者
	// 戻り値 : uint			エフェクトの固有ID
	//=============================================================================
	public uint Create( EEffectResource i_EffectId, int layer, GameObject pParent )
	{
		SParticle		pData;
		GameObject		pEffect;

		// Load must have completed for this id, because pEffect and its ParticleSystem are used
		// below without a null check.
		pEffect				= getEffectResource( i_EffectId );
		// The Unity object test is false for both a null and a destroyed parent, and in that case
		// the instance stays unparented.
		if(pParent)
		{
			Utility.setGameObjectHierarchyParent( pEffect, pParent );
		}

		pData.obj			= pEffect;
		pData.uiId			= ++s_m_uiId;
		pData.effectId		= i_EffectId;

		// Because this entry is not a one-shot, Update never flags it, and it stays alive until
		// Delete is called with the returned id.
		pData.bOneshot		= false;
		pData.bAutoDelete	= false;
		m_ParticleList.Add( pData );

		// 初期において自動再生は実装しないので一時停止で対処してください
		// （要は自動再生が、予測できない時間で起こる可能性があるので）
		ParticleSystem ps = pEffect.GetComponentInChildren<ParticleSystem>();
		// Only a system set to play on awake is paused, so the caller starts it later with Play
		// and the id.
		if( ps.playOnAwake ){
			ps.Pause();
		}

		// 0の使用は、constについては避けて下さい
		if( s_m_uiId == 0 ){
			s_m_uiId++;
		}

		Debug.Log( "EffectUniqueId : " + pData.uiId + " : ListCount : " + m_ParticleList.Count );

		Utility.changeLayer( pData.obj, layer );
		return( pData.uiId );

	}

	//=============================================================================
	// 関数名 : CreateEffectOneShot()
	//
	// 説明 : エフェクトの生成 ワンショット用
	//
	// 引数 : i_pFile				エフェクトファイル
	//        vPos					位置情報
	//        qRot					オイラー角
	//
	//=============================================================================
	public void CreateOneShot( EEffectResource i_EffectId, Vector3 vPos, Quaternion qRot, int layer, GameObject pParent )
	{
		SParticle		pData;
		GameObject		pEffect;
		
		pEffect				= getEffectResource( i_EffectId );
		if(pParent)
		{
			Utility.setGameObjectHierarchyParentFixTransform( pEffect, pParent );
		}
 		// The prefab's own local offset is added to the requested position. For example, vPos
 		// (2,0,0) with a prefab localPosition of (0,1,0) gives (2,1,0). The Euler angles are
 		// summed the same way, so a yaw of 90 plus a local yaw of 10 gives 100.
 		Utility.setPosGameObject( pEffect, vPos + pEffect.transform.localPosition );
		Utility.setRotationGameObject( pEffect, Quaternion.Euler(qRot.eulerAngles + pEffect.transform.localRotation.eulerAngles ) );

		pData.obj			= pEffect;
		pData.uiId			= ++s_m_uiId;
		pData.effectId		= i_EffectId;

		// Marked as a one-shot so that Update flags it and LateUpdate destroys it once its
		// particles are no longer alive. No id is returned to the caller.
		pData.bOneshot		= true;
		pData.bAutoDelete	= false;
		m_ParticleList.Add( pData );

		// 0の使用は、constについては避けて下さい
		if( s_m_uiId == 0 ){
			s_m_uiId++;
		}

		Debug.Log( "EffectUniqueId : " + pData.uiId + " : ListCount : " + m_ParticleList.Count );

		Utility.changeLayer( pData.obj, layer );

		// 一斉停止に対応させると、Effect側で再生したいと思ったときに動いてくれないので、一斉停止は非サポート
		ParticleSystem ps = pEffect.gameObject.GetComponentInChildren<ParticleSystem>();
		ps.Play();

	}

	//=============================================================================
	// Effectの削除
	//=============================================================================
	public void Delete( uint i_Id )
	{
		// The whole list is scanned and the last match is kept. An unknown id leaves -1, and then
		// nothing is destroyed.
		int			iDestroyId	= -1;
		
		for( int i=0; i<m_ParticleList.Count; i++ )
		{
			if( m_ParticleList[i].uiId == i_Id )
			{
				iDestroyId	= i;
			}
		}

		if( iDestroyId != -1 )
		{
			Utility.DestroyImmediate(m_ParticleList[iDestroyId].obj);
			m_ParticleList.RemoveAt( iDestroyId );
		}
	}

	//=============================================================================
	// エフェクトが生きているか調べる
	//=============================================================================
	public bool IsAlive( uint i_Id )
	{
		// Returns false for an unknown id, a destroyed object or an object without a
		// ParticleSystem. Only the first ParticleSystem found in the children is checked.
		foreach ( SParticle data in m_ParticleList ) {
			if( i_Id == data.uiId && null != data.obj ) {
				ParticleSystem ps = data.obj.GetComponentInChildren<ParticleSystem>();
				if(null != ps){
					return( ps.IsAlive() );
				}
			}
		}

		return( false );
	}

	//=============================================================================
	// エフェクトを再生する
	//=============================================================================
	public void Play( uint i_Id )
	{
		// The loop stops at the first matching entry that has a ParticleSystem, and only that one
		// system is played.
		foreach ( SParticle data in m_ParticleList ) {
			if( i_Id == data.uiId && null != data.obj ) {
				ParticleSystem ps = data.obj.GetComponentInChildren<ParticleSystem>();
				if( null != ps ){
					ps.Play();
					break;
				}
			}
		}
	}

	//=============================================================================
	// エフェクトを停止する
	//=============================================================================
	public void Stop( uint i_Id )
	{
		foreach ( SParticle data in m_ParticleList ) {
			if( i_Id == data.uiId && null != data.obj ) {
				ParticleSystem ps = data.obj.GetComponentInChildren<ParticleSystem>();
				// Stop and Pause skip systems that are no longer alive, so calling them on
				// finished particles does nothing.
				if( null != ps && ps.IsAlive() ){
					ps.Stop();
					break;
				}
			}
		}
	}

	//=============================================================================
	// エフェクトを一時停止する
	//=============================================================================
	public void Pause( uint i_Id )
	{
		foreach ( SParticle data in m_ParticleList ) {
			if( i_Id == data.uiId && null != data.obj ) {
				ParticleSystem ps = data.obj.GetComponentInChildren<ParticleSystem>();
				if( null != ps && ps.IsAlive() ){
					ps.Pause();
					break;
				}
			}
		}
	}

	//=============================================================================
	// 位置
	//=============================================================================
	public void setPosition( uint i_Id, Vector3 vPos )
	{
		// The position is applied to the first entry with this id whose object still exists. An
		// unknown id does nothing.
		foreach ( SParticle data in m_ParticleList ) {
			if( i_Id == data.uiId && null != data.obj ) {
				Utility.setPosGameObject( data.obj , vPos );
				break;
			}
		}
	}

	//=============================================================================
	// 回転
	//=============================================================================
	public void setRotation( uint i_Id, Quaternion qRot )
	{
		foreach ( SParticle data in m_ParticleList ) {
			if( i_Id == data.uiId && null != data.obj ) {
				Utility.setRotationGameObject( data.obj , qRot );
				break;
			}
		}
	}
}
