/*
 * Builds an orthographic movie camera and creates or drives CriManaPlayer components that play a
 * movie chosen by MovieType. Init builds a root, anchor and camera hierarchy scaled from the
 * screen height, and CreateMovie adds a quad under the anchor, sizes it by type, gives it a
 * material and a player, and points the player at the file for that type. The playback methods
 * look up the player on a given GameObject and forward play, pause, stop, seek and status calls to
 * it. Init, both CreateMovie overloads, DestroyMovie and AddMovie return early when
 * SystemManager.IsUnityPro() is false. The playback methods instead treat a missing player as
 * stopped or empty.
 */
using UnityEngine;

public class Sofdec2Manager
{
	/// <summary>
	/// The value of each member is an index into s_movieNo, so the two lists must keep the same
	/// order and length. Max equals the count, which is 17.
	/// </summary>
	public enum MovieType
	{
		_001 = 0,	_002,
		_003, _004, _005,
		_101, _102,
		_121, _126, _127, _128,
		_201, _202,
		_301, _302, _303, _304,

		Max
	};

	private GameObject		m_rootObj;
	private GameObject		m_anchorObj;
	private GameObject		m_camera;
	private Common.GlobalWork.LayerID	m_cameraLayer;
	private int				m_cameraDepth;

	/// <summary>
	/// Movie numbers in MovieType order, which GetMoviePath passes to
	/// GameManager.getDownLoadResourceName.
	/// </summary>
	private	static int[]	s_movieNo = {

		//ムービー001 三更(主人公目覚め)			hero_000
		1,
		//ムービー002 三更(主人公寝る)			hero_016
		2,
		//ムービー003 天楼モニタ					hero_001
		3,
		//ムービー004 邪聖獣モニタ				boss_001
		4,
		//ムービー005 聖陰陽獣モニタ				boss_002
		5,

		//ムービー101 天楼初撃破					hero_002
		101,
		//ムービー102 再会						hero_003
		102,

		121,
		126,
		127,
		128,

		//ムービー201 いろいろ説明
		201,
		//ムービー202 遊び方など
		202,

		//ムービー301 天楼入手:  hero_004
		301,
		//ムービー302 NPC修李降生: ジェネシス	hero_005
		302,
		//ムービー303 半欠飛燕降生: ジェネシス	hero_006
		303,
		//ムービー304 邪聖降生: ジェネシス	hero_007
		304,
	};

	public void Init()
	{
		// The root scale is the inverse of half the screen height. For a height of 960 that gives
		// 1/480, so a quad scaled to 960 spans 2 units, the full view height when orthographicSize
		// is 1, before any change SetSceneScreenSize makes to the anchor.
		float scale = 1.0f / ((float)SystemManager.getScreenHeight() * 0.5f);

		if ( SystemManager.IsUnityPro() == false ) {
			return;
		}

		//親も作る
		m_rootObj = new GameObject("Sofdec2Root");
		
		//アンカー作る
		m_anchorObj = new GameObject("Anchor");
		m_anchorObj.transform.parent = m_rootObj.transform;
			
		//これでなぜか動く
		m_camera = new GameObject("Camera");
		m_camera.AddComponent<Camera>();
		m_cameraLayer = Common.GlobalWork.LayerID.Movie;
		m_cameraDepth = 76;
		m_camera.transform.parent = m_anchorObj.transform;
		// Quads sit at local z 100 under the anchor, which the root scale turns into about 0.21
		// units at a height of 960. The near plane has to stay below that distance.
		m_camera.camera.nearClipPlane = 0.01f;
		// The camera renders only the movie layer and clears only depth, so movies are drawn over
		// whatever cameras with a lower depth drew first.
		m_camera.camera.cullingMask = 1 << (int)m_cameraLayer;
		m_camera.camera.depth = (float)m_cameraDepth;
		m_camera.camera.orthographic = true;
		m_camera.camera.orthographicSize = 1.0f;
		m_camera.camera.clearFlags = CameraClearFlags.Depth;

		//スケールを変えました
		m_rootObj.transform.localScale = new Vector3( scale, scale, scale );		
		
		SystemManager.SetSceneScreenSize( new string[] { "Sofdec2Root/Anchor" } );

		// Moves the whole root hierarchy, including the camera, onto the movie layer.
		Utility.changeLayer(m_rootObj, (int)m_cameraLayer);
	}

	public void Update()
	{
	}

	public void LateUpdate()
	{
	}

	/// <summary>
	/// Returns null when the Pro check fails. Otherwise it returns a quad under the anchor with a
	/// player already attached but not started, so PrepareMovie or PlayMovie must follow.
	/// </summary>
	public GameObject CreateMovie(MovieType type)
	{
		if ( SystemManager.IsUnityPro() == false ) {
			return null;
		}

		float sizeW = 0.0f;
		float sizeH = 0.0f;
		GetMovieSize( type, ref sizeW, ref sizeH );

		GameObject projObj = GameObject.CreatePrimitive(PrimitiveType.Quad);
		MeshCollider col = projObj.GetComponent<MeshCollider>();
		// The collider that comes with the Quad primitive is disabled so the movie surface does
		// not take part in physics or raycasts.
		col.enabled = false;
		
		//マテリアル設定
		MeshManagement mesh = projObj.AddComponent<MeshManagement>();
		// AddComponent on an active object runs MeshManagement.Awake at once, so its material
		// already exists at this point.
		col.renderer.material = mesh.material;

		//ビデオタグ
		CriManaPlayer sofdec = projObj.AddComponent<CriManaPlayer>();
		
		//再生
		if( IsMovieLocalData(type) ) {
			// Types listed in IsMovieLocalData are opened with a null binder. All other types go
			// through ResourceManager.binder.
			sofdec.SetFile(null, GetMoviePath(type), CriManaPlayer.SetMode.Replace);
		} else {
			sofdec.SetFile(ResourceManager.binder, GetMoviePath(type), CriManaPlayer.SetMode.Replace);
		}
		sofdec.additiveMode = IsAdditiveMode( type );
		sofdec.flipTopBottom = false;
		sofdec.flipLeftRight = false;
		
		//メッシュ位置調整
		projObj.transform.parent = m_anchorObj.transform;
		projObj.transform.localPosition = new Vector3(0f, 0f, 100f);
		projObj.transform.localRotation = (Quaternion.Euler(0f, 0f, 0f));
		
		//スケールを変えました
		projObj.transform.localScale = new Vector3( sizeW, sizeH, 1.0f );
		
		//レイヤーをのムービーに変更
		Utility.changeLayer(projObj, (int)Common.GlobalWork.LayerID.Movie);
		
		return projObj;
	}

	/// <summary>
	/// Reuses a player already on obj or adds one, then sets only its file and flags. Mesh, size
	/// and layer are left to the caller.
	/// </summary>
	public void CreateMovie(MovieType type, GameObject obj)
	{
		if ( SystemManager.IsUnityPro() == false ) {
			return;
		}

		CriManaPlayer sofdec = obj.GetComponent<CriManaPlayer>();

		//ビデオタグ
		if ( sofdec == null ) {
			//ビデオタグ
			sofdec = obj.AddComponent<CriManaPlayer>();
		}
		
		//再生
		if ( IsMovieLocalData(type) ) {
			sofdec.SetFile( null, GetMoviePath(type), CriManaPlayer.SetMode.Replace );
		} else {
			sofdec.SetFile( ResourceManager.binder, GetMoviePath(type), CriManaPlayer.SetMode.Replace );
		}
		sofdec.additiveMode = IsAdditiveMode( type );
		sofdec.flipTopBottom = false;
		sofdec.flipLeftRight = false;

	}

	/// <summary>
	/// Removes only the player component and keeps the GameObject. Object.Destroy takes effect at
	/// the end of the frame.
	/// </summary>
	public void DestroyMovie(GameObject obj)
	{
		if ( SystemManager.IsUnityPro() == false ) {
			return;
		}
		
		CriManaPlayer sofdec = obj.GetComponent<CriManaPlayer>();
		
		//ビデオタグ
		if ( sofdec == null ) {
			return;
		}
		
		Object.Destroy(sofdec);
	}
	
	/// <summary>
	/// Requires a player on obj already, because the GetComponent result is used without a null
	/// check. The file is set with SetMode.Add rather than Replace.
	/// </summary>
	public void AddMovie(MovieType type, GameObject obj)
	{
		if ( SystemManager.IsUnityPro() == false ) {
			return;
		}

		CriManaPlayer sofdec = obj.GetComponent<CriManaPlayer>();

		//再生
		if ( IsMovieLocalData(type) )
		{
			sofdec.SetFile( null, GetMoviePath(type), CriManaPlayer.SetMode.Add );
		}
		else
		{
			sofdec.SetFile( ResourceManager.binder, GetMoviePath( type ), CriManaPlayer.SetMode.Add );
		}
	}
	
	/// <summary>
	/// Requires Init to have run with the Pro check passing, because m_camera and m_rootObj are
	/// only created there. changeLayer moves only objects under the root at the time of this call.
	/// </summary>
	public void SetCameraParam(Common.GlobalWork.LayerID layer, int depth)
	{
		m_cameraLayer = layer;
		m_cameraDepth = depth;
		
		m_camera.camera.cullingMask = 1 << (int)m_cameraLayer;
		m_camera.camera.depth = (float)m_cameraDepth;
		
		Utility.changeLayer(m_rootObj, (int)m_cameraLayer);
	}

	public void PrepareMovie( GameObject obj )
	{
		//シーク無し
		CriManaPlayer sofdec = GetCriManaPlayer(obj);
		if ( sofdec == null ) {
			return;
		}
		
		sofdec.Prepare();
	}

	public void PlayMovie( GameObject obj, int seekFrame = 0 )
	{
		CriManaPlayer sofdec = GetCriManaPlayer(obj);
		if ( sofdec == null ) {
			return;
		}

		// A seekFrame of 0 or less skips SetSeekPosition entirely.
		if ( seekFrame > 0 ) {
			sofdec.SetSeekPosition( seekFrame );
		}
		
		sofdec.Play();
	}
	
	//再生が終了したかチェック
	public bool IsPlayEnd( GameObject obj )
	{
		// Reports an end for a missing player, StopProcessing or Error. The PlayEnd status returns
		// false here.
		CriManaPlayer sofdec = GetCriManaPlayer(obj);
		if ( sofdec == null ) {
			return true;
		}

		if ( sofdec.GetStatus() == CriManaPlayer.Status.StopProcessing ) {
			return true;
		}
		
		if ( sofdec.GetStatus() == CriManaPlayer.Status.Error ) {
			return true;
		}
		
		return false;
	}
	
	public void PauseMovie( GameObject obj, bool pause )
	{
		CriManaPlayer sofdec = GetCriManaPlayer(obj);
		if ( sofdec == null ) {
			return;
		}

		sofdec.Pause(pause);
	}

	public void StopMovie( GameObject obj )
	{
		CriManaPlayer sofdec = GetCriManaPlayer(obj);
		if ( sofdec == null ) {
			return;
		}

		sofdec.Stop();
	}

	public long GetTimeNow( GameObject obj )
	{
		CriManaPlayer sofdec = GetCriManaPlayer(obj);
		if ( sofdec == null ) {
			return 0L;
		}

		return sofdec.GetTime();
	}
	
	//動画の総フレーム数
	public uint GetTotalFrame( GameObject obj )
	{
		CriManaPlayer sofdec = GetCriManaPlayer(obj);
		if ( sofdec == null ) {
			return 0;
		}
		
		// A frame count is returned only while the status is Playing or PlayEnd. Every other
		// status returns 0.
		switch( sofdec.GetStatus() )
		{
			case CriManaPlayer.Status.Stop:
			case CriManaPlayer.Status.Decheader:
			case CriManaPlayer.Status.Prep:
			case CriManaPlayer.Status.Ready:
			case CriManaPlayer.Status.Error:
			case CriManaPlayer.Status.StopProcessing:
				break;
				
			case CriManaPlayer.Status.Playing:
			case CriManaPlayer.Status.PlayEnd:
				return sofdec.GetTotalFrames();
		}
		
		return 0;
	}

	// ループか否かのフラグをセットする.
	public void SetLoopFlag( GameObject obj, bool loop )
	{
		CriManaPlayer sofdec = GetCriManaPlayer( obj );
		if( sofdec == null ) 
		{
			return;
		}
		
		sofdec.loop = loop;
	}
	
	// 擬似的に再生状態を取得する
	public CriManaPlayer.Status GetStatus( GameObject obj )
	{
		CriManaPlayer sofdec = GetCriManaPlayer(obj);
		if ( sofdec == null ) {
			// A missing player reports StopProcessing, which IsPlayEnd counts as ended.
			return CriManaPlayer.Status.StopProcessing;
		}

		return sofdec.GetStatus();
	}
	
	public CriManaPlayer.FrameInfo GetFrameInfo( GameObject obj )
	{
		CriManaPlayer sofdec = GetCriManaPlayer(obj);
		if ( sofdec == null ) {
			
			// A default FrameInfo is returned when there is no player.
			CriManaPlayer.FrameInfo fi = new CriManaPlayer.FrameInfo();
			return fi;
		}

		return sofdec.frameInfo;
	}
	
	private CriManaPlayer GetCriManaPlayer( GameObject obj )
	{
		// A null obj or an obj without a player both return null, which every caller checks.
		if ( obj == null ) {
			return null;
		}
		
		CriManaPlayer sofdec = obj.GetComponent<CriManaPlayer>();
		return sofdec;
	}
	
	//すぐ使えるように
	private string GetMoviePath(Sofdec2Manager.MovieType type)
	{
		// Indexes s_movieNo by enum value, so passing Max is outside the array.
		int id = s_movieNo[ (int)type ];

		return GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.Movie, id );
	}

	public void GetMovieSize(Sofdec2Manager.MovieType type, ref float sizeW, ref float sizeH)
	{
		// Sizes are in pixels at the scale set by Init. Types 001, 002 and 201 to 304 are 720 by
		// 960, 003 to 005 have their own sizes, 101 to 128 are 600 by 920, and default also covers
		// Max.
		switch (type){
		case MovieType._001:
			sizeW = 720.0f;
			sizeH = 960.0f;
			break;
		case MovieType._002:
			sizeW = 720.0f;
			sizeH = 960.0f;
			break;
		case MovieType._003:
			sizeW = 720.0f;
			sizeH = 270.0f;
			break;
		case MovieType._004:
			sizeW = 720.0f;
			sizeH = 337.0f;
			break;
		case MovieType._005:
			sizeW = 128.0f;
			sizeH = 323.0f;
			break;

		case MovieType._101:
			sizeW = 600.0f;
			sizeH = 920.0f;
			break;
		
		case MovieType._102:
			sizeW = 600.0f;
			sizeH = 920.0f;
			break;
			
		case MovieType._121:
			sizeW = 600.0f;
			sizeH = 920.0f;
			break;

		case MovieType._126:
			sizeW = 600.0f;
			sizeH = 920.0f;
			break;

		case MovieType._127:
			sizeW = 600.0f;
			sizeH = 920.0f;
			break;

		case MovieType._128:
			sizeW = 600.0f;
			sizeH = 920.0f;
			break;

		case MovieType._201:
			sizeW = 720.0f;
			sizeH = 960.0f;
			break;
			
		case MovieType._202:
			sizeW = 720.0f;
			sizeH = 960.0f;
			break;
			
		case MovieType._301:
			sizeW = 720.0f;
			sizeH = 960.0f;
			break;
			
		case MovieType._302:
			sizeW = 720.0f;
			sizeH = 960.0f;
			break;
			
		case MovieType._303:
			sizeW = 720.0f;
			sizeH = 960.0f;
			break;
			
		case MovieType._304:
			sizeW = 720.0f;
			sizeH = 960.0f;
			break;
			
		default:
			sizeW = 720.0f;
			sizeH = 960.0f;
			break;
		}
	}

	public bool IsAdditiveMode(MovieType type)
	{
		
		// Only 101, 102, 121, 126, 127 and 128 are non-additive. Every other type, Max included,
		// plays additive.
		switch(type)
		{
		case MovieType._101:
		case MovieType._102:
		case MovieType._121:
		case MovieType._126:
		case MovieType._127:
		case MovieType._128:
			return false;
		}
		
		return true;
	}

	//ムービーキャプチャ用
	public bool IsMovieLocalData(MovieType type)
	{
		bool _isMovieLocalData = false;

		// Only 003, 004, 005, 101, 102 and 121 count as local, and all other types load through
		// the binder.
		switch(type)
		{
		case MovieType._003:
		case MovieType._004:
		case MovieType._005:
		case MovieType._101:
		case MovieType._102:
		case MovieType._121:	_isMovieLocalData = true;	break;
		default: 				_isMovieLocalData = false;	break;
		}

		return _isMovieLocalData;
	}
	
	/// <summary>
	/// Creates a material in Awake and destroys it in OnDestroy, so the material on the quad lives
	/// as long as this component does.
	/// </summary>
	public class MeshManagement : MonoBehaviour
	{
		private Material createdMaterial = null;
		
		private void Awake()
		{
			var shader = Shader.Find("Custom/GUI Invisible");
			if (shader == null)
			{
				Debug.LogError("Can't find CriMana Sharder. Probably, the link from a material to shader has broken. Please reimport 'CRIWARE SDK for Unity'.");
				// When the custom shader is missing, the built-in Diffuse shader is used so that a
				// material is still created.
				shader = Shader.Find("Diffuse");
			}
			createdMaterial = new Material(shader);
			enabled = false; // disable for the logging the error message of the case which the editor was closed when playing.
		}
		
		private void OnDestroy()
		{
			if ( createdMaterial != null ) {
				DestroyImmediate(createdMaterial);
			}
		}
		
		public Material material
		{
			get { return createdMaterial; }
		}
	}
};
