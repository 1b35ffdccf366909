/*
 * Merges many pickups into one dynamic mesh that draws with a single renderer. Setup copies a
 * template object's mesh data and material. Each UpdateMesh call then lays out one copy of the
 * template per pickup in list order, posed by sampling the template's animation at that pickup's
 * timer. Each pickup's drawMesh and drawIndex record which combiner and slot last wrote it, so
 * unchanged pickups skip the vertex rewrite. Init and Setup must run before UpdateMesh.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class GameGimmickCombineMesh : GameObj {
	private GameObject				m_combineGimmick;
	
	private MeshFilter				m_filter;
	private Mesh					m_mesh0;
	private MeshRenderer			m_renderer;
	
	private bool					m_visibleMesh;
	
	private Transform				m_originObjectTransform;
	private MeshFilter				m_originObjectMeshFilter;
	private Animation				m_originObjectAnimation;
	private Renderer				m_originObjectRenderer;
	
	private Vector3[]				m_originVertices;
	private int[]					m_originTriangles;
	private	Vector2[] 				m_originUv;
	
	private int						m_verticesSize;
	private int 					m_uvSize;
	private int 					m_trianglesSize;
	
	/// <summary>
	/// These start empty; normals, tangents and colors are never resized, so the combined mesh
	/// receives empty arrays for them.
	/// </summary>
	private Vector3[] 				m_vertices = new Vector3[0];
	private Vector3[]				m_normals = new Vector3[0];
	private Vector4[]				m_tangents = new Vector4[0];
	private Vector2[] 				m_uv = new Vector2[0];
	private Color32[] 				m_colors32 = new Color32[0];
	private int[] 					m_triangles = new int[0];

	/// <summary>
	/// Half-open depth range [minZ, maxZ) of the pickups this combiner draws.
	/// </summary>
	private float					m_minZ;
	private float					m_maxZ;
	
	private int						m_index;			// メッシュインデックス
	
	/// <summary>
	/// Static scratch lists, shared by every instance and cleared at the start of each update, so
	/// their contents hold only for one call.
	/// </summary>
	private static List<GameGimmickBase>	m_cacheModelList = null;
	private static List<PubGimmickBase>		m_pubModelList;
	
	public int index {
		get { return m_index; }
	}
	
	//	初期化
	public override void Init() {
		if( m_cacheModelList == null ) {
			m_cacheModelList = new List<GameGimmickBase>();
		}
		if( m_pubModelList == null ) {
			m_pubModelList = new List<PubGimmickBase>();
		}
	}
	
	public override void Update() {}
	
	//	使用データのセットアップ
	public void Setup(int index, GameObject parent, GameObject originObject, float minZ, float maxZ) {
		
		// Child object that holds the combined mesh; it stays inactive until some pickup falls in
		// range.
		m_combineGimmick = new GameObject("Gimmick_"+index);
		m_combineGimmick.transform.parent		= parent.transform;
		m_combineGimmick.transform.localPosition= new Vector3(0, 0, 0);
		m_combineGimmick.transform.localScale	= new Vector3(1, 1, 1);
		m_combineGimmick.transform.localRotation= Quaternion.Euler(new Vector3(0, 0, 0));
		m_renderer = m_combineGimmick.AddComponent<MeshRenderer>();
		
		m_filter = m_combineGimmick.AddComponent<MeshFilter>();
		
		m_combineGimmick.layer = 17;	// Game_Effect
		
		m_mesh0 = new Mesh();
		// Marked dynamic because the vertex data is replaced on each update.
		m_mesh0.MarkDynamic();
		m_mesh0.hideFlags = HideFlags.DontSave;
		m_mesh0.name = "Mesh0";
		m_filter.mesh = m_mesh0;
		
		// Instantiate gives this combiner its own copy of the material.
		m_renderer.material = Object.Instantiate(originObject.renderer.material) as Material;
		    
		//影付はしない
		m_renderer.castShadows = false;
		m_renderer.receiveShadows = false;
		m_renderer.useLightProbes = false;
		
		m_combineGimmick.SetActive(false);
		m_visibleMesh = false;
		
		m_minZ = minZ;
		m_maxZ = maxZ;
		
		m_index = index;
		// The template arrays are copied once here, and the GameGimmickBase update reuses these
		// copies.
		Mesh originMesh = originObject.GetComponent<MeshFilter>().mesh;
		m_originVertices = originMesh.vertices;
		m_originTriangles = originMesh.triangles;
		m_originUv = originMesh.uv;
		
		m_verticesSize = m_originVertices.Length;
		m_uvSize = m_originUv.Length;
		m_trianglesSize = m_originTriangles.Length;
		
		m_originObjectTransform = originObject.GetComponent<Transform>();
		m_originObjectMeshFilter = originObject.GetComponent<MeshFilter>();
		m_originObjectAnimation = originObject.GetComponent<Animation>();
		m_originObjectRenderer = originObject.GetComponent<Renderer>();
	}
	
	private Mesh GetMesh() {
		// Clearing before new arrays are assigned keeps old triangles from indexing past a shorter
		// vertex array.
		m_mesh0.Clear();
		return m_mesh0;
	}
	
	/**
	 * メッシュ結合更新
	 * @param gimmickList 対象となるギミックリスト
	 */
	public void UpdateMesh(List<GameGimmickBase> gimmickList) {
		List<GameGimmickBase> list = m_cacheModelList;
		list.Clear();
		for(int i=0; i<gimmickList.Count; ++i) {
			GameGimmickBase gimmick = gimmickList[i];
			if (!gimmick.isCombine) continue;
			
			// Hidden pickups get drawIndex -1, so they are rewritten once they are shown again.
			if (!gimmick.visible) {
				gimmick.drawIndex = -1;
				continue;
			}

			// ドロップでないギミックで配置表示フラグがOFFの場合
			if (Common.GlobalWork.GetBattleDropFlag() == false && gimmick.settingVisibleFlag == false) {
				gimmick.drawIndex = -1;
				continue;
			}
			
			float z = gimmick.position.z;
			if (z >= m_minZ && z < m_maxZ) {
				list.Add(gimmick);
			}
		}
		
		if (list.Count > 0) {
			if (!m_visibleMesh) {
				m_combineGimmick.SetActive(true);
				m_visibleMesh = true;
			}
			
			bool arrayChange = false;
			
			// Arrays are reallocated only when the pickup count changes, which is detected through
			// the vertex length. For example, 3 pickups of a 24-vertex template need 72 vertices.
			if (list.Count * m_verticesSize != m_vertices.Length) {
				m_vertices = new Vector3[list.Count * m_verticesSize];
				m_uv = new Vector2[list.Count * m_uvSize];
				m_triangles = new int[list.Count * m_trianglesSize];
				arrayChange = true;
			}
			
			float originObjectScale = m_originObjectTransform.localScale.x;
			for(int i=0; i<list.Count; ++i) {
				GameGimmickBase	gimmick = list[i];

				// Poses the template by sampling this pickup's animation state at its animTimer,
				// then disables that state again. The texture offset read below is taken after
				// this sample.
				AnimationState state = m_originObjectAnimation[GameGimmickManager.GetAnimationName(gimmick.gimmickType)];
				state.time = gimmick.animTimer;
				state.enabled = true;
				state.weight = 1.0f;
				m_originObjectAnimation.Sample();
				state.enabled = false;
				
				//メッシュ配列要素数が変わるか、VectorとかUv座標を移し替える必要がある場合
				if (arrayChange || gimmick.updateTransform || gimmick.drawMesh != m_index || gimmick.drawIndex != i) {
					Vector3 position = gimmick.position;
					int viStart1 = i * m_verticesSize;
					for(int j=0; j<m_verticesSize; ++j) {
						// The template is scaled by its x scale, flipped in x and depth, then
						// moved to the pickup's position.
						m_vertices[viStart1+j].x = m_originVertices[j].x * - originObjectScale + position.x;
						m_vertices[viStart1+j].y = m_originVertices[j].y * originObjectScale + position.y;
						m_vertices[viStart1+j].z = m_originVertices[j].z * - originObjectScale + position.z;
					}
					
					gimmick.updateTransform = false;
				}
				//メッシュ配列要素数が変わる場合
				if (arrayChange) {
					// Triangle indices are shifted by the slot's first vertex; this layout changes
					// only when the arrays do.
					int triStart = i * m_trianglesSize;
					int viStart2 = i * m_verticesSize;
					for(int j=0; j<m_trianglesSize; ++j) {
						m_triangles[triStart+j] = m_originTriangles[j] + viStart2;
					}
				}
				
				//毎回移し替える
				Material mat = m_originObjectRenderer.material;
				// UVs are rewritten on every call because the texture offset can differ between
				// pickups.
				Vector2 offset = mat.mainTextureOffset;
				int uvStart = i * m_uvSize;
				for(int j=0; j<m_uvSize; ++j) {
					m_uv[uvStart+j] = m_originUv[j] + offset;
				}
				
				
				// Recording the combiner and slot lets the next call skip pickups that have not
				// changed.
				gimmick.drawMesh = m_index;
				gimmick.drawIndex = i;
			}
			
			Mesh mesh = GetMesh();
			mesh.vertices = m_vertices;
			mesh.normals = m_normals;
			mesh.tangents = m_tangents;
			mesh.triangles = m_triangles;
			mesh.colors32 = m_colors32;
			mesh.uv = m_uv;
			
			m_filter.mesh = mesh;
		} else {
			// With no pickups in range, the child object is deactivated instead of being given an
			// empty mesh.
			if (m_visibleMesh) {
				m_combineGimmick.SetActive(false);
				m_visibleMesh = false;
			}
		}
	}
	
	public void UpdateMesh(List<PubGimmickBase> gimmickList) {
		// Skips the update until Setup has created the child object.
		if( m_combineGimmick == null )
			return;
		List<PubGimmickBase> list = m_pubModelList;
		list.Clear();
		foreach(PubGimmickBase gimmick in gimmickList) {
			// This version draws every Heart and Food item in the list, with no visibility or
			// depth checks.
			if (gimmick.gimmickType == GimmickType.Heart || gimmick.gimmickType == GimmickType.Food) {
				list.Add(gimmick);
			}
		}
		
		if (list.Count > 0) {
			if (!m_visibleMesh) {
				m_combineGimmick.SetActive(true);
				m_visibleMesh = true;
			}
			
			bool arrayChange = false;
			
			if (list.Count * m_verticesSize != m_vertices.Length) {
				m_vertices = new Vector3[list.Count * m_verticesSize];
				m_uv = new Vector2[list.Count * m_uvSize];
				m_triangles = new int[list.Count * m_trianglesSize];
				
				arrayChange = true;
			}
			
			float originObjectScale = m_originObjectTransform.localScale.x;
			for(int i=0; i<list.Count; ++i) {
				PubGimmickBase	gimmick = list[i];

				// Unlike the other overload, this one reads vertices, triangles and UVs from the
				// template's live mesh instead of the copies taken in Setup.
				Mesh mesh = m_originObjectMeshFilter.mesh;
				
				AnimationState state = m_originObjectAnimation[GameGimmickManager.GetAnimationName(gimmick.gimmickType)];
				state.time = gimmick.animTimer;
				state.enabled = true;
				state.weight = 1.0f;
				m_originObjectAnimation.Sample();
				state.enabled = false;
				
				//メッシュ配列要素数が変わるか、VectorとかUv座標を移し替える必要がある場合
				if (arrayChange || gimmick.updateTransform || gimmick.drawMesh != m_index || gimmick.drawIndex != i) {
					Vector3 position = gimmick.position;
					int viStart1 = i * m_verticesSize;
					for(int j=0; j<m_verticesSize; ++j) {
						m_vertices[viStart1+j].x = mesh.vertices[j].x * - originObjectScale + position.x;
						//位置ずれ用のオフセット値
						m_vertices[viStart1+j].y = mesh.vertices[j].y * originObjectScale + position.y - 12.0f;
						m_vertices[viStart1+j].z = mesh.vertices[j].z * -originObjectScale + position.z;
					}
					
					gimmick.updateTransform = false;
				}
				//メッシュ配列要素数が変わる場合
				if (arrayChange) {
					int triStart = i * m_trianglesSize;
					int viStart2 = i * m_verticesSize;
					for(int j=0; j<m_trianglesSize; ++j) {
						m_triangles[triStart+j] = mesh.triangles[j] + viStart2;
					}
				}
				
				//毎回移し替える
				Material mat = m_originObjectRenderer.material;
				Vector2 offset = mat.mainTextureOffset;
				int uvStart = i * m_uvSize;
				for(int j=0; j<m_uvSize; ++j) {
					m_uv[uvStart+j] = mesh.uv[j] + offset;
				}
				
				
				gimmick.drawMesh = m_index;
				gimmick.drawIndex = i;
			}
			
			Mesh mesh2 = GetMesh();
			mesh2.vertices = m_vertices;
			mesh2.normals = m_normals;
			mesh2.tangents = m_tangents;
			mesh2.triangles = m_triangles;
			mesh2.colors32 = m_colors32;
			mesh2.uv = m_uv;
			
			m_filter.mesh = mesh2;
		} else {
			if (m_visibleMesh) {
				m_combineGimmick.SetActive(false);
				m_visibleMesh = false;
			}
		}
	}
	
	/**
	 * メッシュ解放
	 */
	public void ReleaseMesh() {
		// Destroys the child object and its components at once, not at the end of the frame.
		Object.DestroyImmediate(m_combineGimmick);
	}
}
