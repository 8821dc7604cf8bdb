// Stand-in for Vuforia's AR engine (namespace Vuforia): the trackable behaviour and its handlers,
// and the abstract behaviours that the project derives from. There is no camera or tracker here:
// the host reports a target's status with SetStatus.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND = -1, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        Status status = Status.NOT_FOUND;

        public string TrackableName => name;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => handlers.Add(handler);

        /// <summary>The host's call: the tracker now sees the target so.</summary>
        public void SetStatus(Status newStatus)
        {
            Status previous = status;
            status = newStatus;
            handlers.ForEach(h => h.OnTrackableStateChanged(previous, newStatus));
        }
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
}
