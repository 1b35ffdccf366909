/*
 * Turns touch input into press and click messages for scene objects hit by a ray from this camera.
 * Each frame, the touch start and release positions are raycast, and only objects on the camera's
 * own layer are notified. A release that lands on the same object hit at touch start also sends
 * OnClick.
 */
using UnityEngine;

/// <summary>  
/// カメラからのタッチイベント
/// </summary> 
public class CameraInputController : MonoBehaviour {
	private InputManager m_inputManager;
	private Camera m_camera;
	private GameObject m_pressObject;

	// Use this for initialization
	void Start ()
	{
		m_inputManager = SystemManager.getInputManager();
		m_camera = (Camera)this.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The ray length spans the clip range; for example, near 0.3 and far 1000 give 999.7, so
		// hits beyond that are ignored.
		float distance = m_camera.farClipPlane - m_camera.nearClipPlane;

		// タッチを開始した？
		if (m_inputManager.isTouchStart()) {
			Vector2 screenPosition = m_inputManager.getTouchStartPosition();
			// The y value is mirrored against the screen height before ScreenPointToRay. For
			// example, y 100 on a 1136-high screen becomes 1036.
			screenPosition.y = Screen.height - screenPosition.y;
			Ray ray = m_camera.ScreenPointToRay(screenPosition);
			RaycastHit hit; 
			if (Physics.Raycast(ray, out hit, distance)) { 
				GameObject go = hit.collider.gameObject;
				if (go.layer == gameObject.layer) {
					// The pressed object is kept so that a later release can be matched against
					// it.
					m_pressObject = hit.collider.gameObject;
					Notify(m_pressObject, "OnPress", true);
				}
			}
		}

		// タッチを終了した？
		if (m_inputManager.isTouchRelease()) {
			Vector2 screenPosition = m_inputManager.getTouchPosition();
			screenPosition.y = Screen.height - screenPosition.y;
			Ray ray = m_camera.ScreenPointToRay(screenPosition);
			RaycastHit hit; 
			if (Physics.Raycast(ray, out hit, distance)) { 
				GameObject go = hit.collider.gameObject;
				if (go.layer == gameObject.layer) {
					Notify(go, "OnPress", false);
					// This check runs before the reset below, so a press and release on the same
					// object still count as a click.
					if (m_pressObject == go) {
						Notify(go, "OnClick", null);
					}
				}
			}
		}

		// タッチしてない
		if (m_pressObject != null && !m_inputManager.isTouchDelta()) {
			m_pressObject = null;
		}
	}

	/// <summary>
	/// DontRequireReceiver lets objects without an OnPress or OnClick handler be skipped silently.
	/// </summary>
	static void Notify(GameObject go, string funcName, object obj) {
		if (go != null) {
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
