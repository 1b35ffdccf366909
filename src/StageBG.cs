/*
 * Loads a stage's ground and sky prefabs, builds them under a new root once both are loaded, and
 * tears everything down on release. m_request is set by load and cleared by release, and it gates
 * loadwait, start and release. Without it, loadwait reports nothing pending, start does nothing,
 * and release skips the resource step.
 */
using UnityEngine;

//------------------------------------------------------------------------------
/// <remarks>
/// 背景用のステージ（バトル外の画面でステージと空を表示する）
/// load → loadwait が false を返すまで待つ → start → release の順に使う
/// </remarks>
//------------------------------------------------------------------------------
public class StageBG
{
	private const int	STAGE_LAYER	= 23;			///< ステージと空のレイヤー

	private uint		m_stageId;					///< ステージのリソースID
	private uint		m_skyId;					///< 空のリソースID
	private bool		m_request;					///< ロード要求済みか
	private GameObject	m_root;						///< 表示用のルート
	private GameObject	m_stage;					///< ステージ
	private GameObject	m_sky;						///< 空

	/// <summary>
	/// ロード要求
	/// </summary>
	public void load( int stageNo )
	{
		string stageName	= GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.StagePrefab, stageNo );
		string skyName		= GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.StageSkyPrefab, stageNo );
		m_stageId			= ResourceManager.requestLoad( stageName, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false );
		m_skyId				= ResourceManager.requestLoad( skyName, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false );
		m_request			= true;
	}

	/// <summary>
	/// ロード待ち（ロード中は true）
	/// </summary>
	public bool loadwait()
	{
		// Before load, this returns false, so a caller polling it does not wait forever.
		if( !m_request ){
			return false;
		}
		// Waiting continues until both resources report loaded.
		return !( ResourceManager.isLoaded( m_stageId ) && ResourceManager.isLoaded( m_skyId ) );
	}

	/// <summary>
	/// 表示開始
	/// </summary>
	public void start()
	{
		// A second start while the root exists is ignored, so models are built once per load.
		if( !m_request || m_root != null ){
			return;
		}
		m_root								= new GameObject( "StageBG" );
		m_root.transform.localPosition		= new Vector3( 0.0f, 180.0f, 0.0f );
		m_root.transform.localScale			= new Vector3( 640.0f, 640.0f, 1.0f );
		m_stage								= createModel( m_stageId );
		m_sky								= createModel( m_skyId );
	}

	private GameObject createModel( uint resId )
	{
		Object prefab = ResourceManager.getPrefab( resId );
		// When a prefab is unavailable, its model is null and the other model is still shown.
		if( prefab == null ){
			return null;
		}
		GameObject model					= Object.Instantiate( prefab ) as GameObject;
		// The prefab's name is copied, which drops the "(Clone)" suffix that Instantiate adds.
		model.name							= prefab.name;
		model.transform.parent				= m_root.transform;
		model.transform.localScale			= new Vector3( 1.2f, 1.2f, 1.2f );
		Utility.changeLayer( model, STAGE_LAYER );
		return model;
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void release()
	{
		// Destroying the root also removes both models, since they are its children.
		if( m_root != null ){
			Object.Destroy( m_root );
			m_root	= null;
			m_stage	= null;
			m_sky	= null;
		}
		// The resources are released even if start never ran.
		if( m_request ){
			ResourceManager.release( m_stageId, true );
			ResourceManager.release( m_skyId, true );
			m_request = false;
		}
	}
}
