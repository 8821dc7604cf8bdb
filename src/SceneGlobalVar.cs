/*
 * Static volume, speed and tour-loop settings that keep their values across scene loads.
 */
using UnityEngine;

public class SceneGlobalVar : MonoBehaviour {

    public static float SceneMusicVolum = 0.5f;
    public static float SceneVoiceVolum = 0.6f;

    public static float PlayerSpeed = 1.8f;

    public static bool LoopTour;
}
