using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Monobehaviour that spans the BackgroundPlaneAbstractBehaviour, matching the Unity
    /// camera to the video background.
    /// </summary>
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {      
    }
}
