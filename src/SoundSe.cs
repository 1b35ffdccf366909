/*
 * Destroys its own GameObject once its audio has stopped playing.
 */
using UnityEngine;

public class SoundSe : MonoBehaviour
{
    public void Update()
    {
        if( !gameObject.audio.isPlaying)
        {
            Utility.DestroyImmediate(this.gameObject);
        }
    }
}
