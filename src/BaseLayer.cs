using UnityEngine;


/// <summary>
/// ゲーム内で使用する共通の親クラスです.
/// </summary>
public class BaseLayer : MonoBehaviour
{
	// 経過時間
	protected float m_waitTimer = 0f;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected virtual void Awake()
	{
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected virtual void Start()
	{

	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected virtual void Update()
	{

	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected virtual void OnDestroy()
	{
	}

	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	protected virtual void OnGUI()
	{
	}

	/// <summary>
	/// Raises the late update event.
	/// </summary>
	protected virtual void LateUpdate()
	{

	}
}
