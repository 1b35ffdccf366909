using UnityEngine;

public class SoundDataSetSeScript : MonoBehaviour
{
    /// <summary>
    /// Number of sound-effect slots in m_se.
    /// </summary>
    public const uint SETSE_MAX = 10;

    public GameObject[] m_se = new GameObject[SETSE_MAX];

	// Use this for initialization
	void Start ()
    {
	    
	}

	// Update is called once per frame
	void Update ()
    {
	    
	}
}
