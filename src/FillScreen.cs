/*
 * Covers the whole screen with black on every GUI pass by stretching a 1x1 black texture.
 */
using UnityEngine;

public class FillScreen : MonoBehaviour {

	private Texture2D m_Texture;
	private Rect m_Rect;
	
	public void Start()
	{
		m_Texture = new Texture2D(1, 1);
		m_Texture.SetPixel(0, 0, Color.black);
		m_Texture.Apply();
		
		// The size is taken once in Start, so later resolution changes are not followed.
		m_Rect = new Rect(0, 0, Screen.width, Screen.height);
	}
	
	public void OnGUI()
	{
		Color backupColor = GUI.color;
		// A white tint leaves the texture pure black; the old color is then restored for other GUI
		// code.
		GUI.color = Color.white;
		
		GUI.DrawTexture(m_Rect, m_Texture);
		
		GUI.color = backupColor;
	}
}
