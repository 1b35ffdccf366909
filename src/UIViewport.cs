/*
 * Each LateUpdate maps topLeft and bottomRight through sourceCamera to the screen and sets this
 * camera's normalized viewport to the box between them. Its orthographic size becomes fullSize
 * times that box's height. Start falls back to Camera.main.
 */
using UnityEngine;

/**
 * RequireComponentはComponentを削除できないための記述
 */
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public float fullSize = 1f;
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	
	private Camera	mCam;
	
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) {
			sourceCamera = Camera.main;
		}
	}
	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null) {
			// ワールド座標をスクリーン座標に変換。トップレフトとサイズからビューポートを求める。
			Vector3 tl = sourceCamera.WorldToScreenPoint (topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint (bottomRight.position);
			// Screen y grows upward, so br.y is the bottom edge; e.g. tl=(100,500), br=(300,200)
			// on 1000x1000 gives (0.1,0.2,0.2,0.3).
			Rect rect = new Rect (tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			float scale = fullSize * rect.height;
			
			if (rect != mCam.rect) {
				mCam.rect = rect;
			}
			
			if (mCam.orthographicSize != scale) {
				mCam.orthographicSize = scale;
			}
		}
	}
}
