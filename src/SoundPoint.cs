/*
 * Holds an audio clip and tags its object SoundPoint on start.
 */
using UnityEngine;

public class SoundPoint : MonoBehaviour {
    
    public AudioClip Sound;

    public void Start()

    {
        transform.tag = "SoundPoint";
       
    }

   
}
