/*
 * Tour stop data: a clip plus fade, jump and speed settings.
 */
using UnityEngine;

public class VirtualTourPoint : MonoBehaviour {

    public AudioClip Sound;
    public bool FadeIn;
    public bool FadeOut;
    public bool Jump2Next;
    public float Speed;
}
