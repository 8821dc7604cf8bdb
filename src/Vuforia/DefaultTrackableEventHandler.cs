/*
 * Shows or hides a tracked target's content as Vuforia reports tracking changes. While the player
 * is in AR mode, it also hides or shows the player's ARHelp object. Start registers the handler
 * with the TrackableBehaviour on the same object. From then on, each status change goes to
 * OnTrackingFound or OnTrackingLost, which enable or disable every renderer and collider beneath
 * the target.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour,
                                                ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        private TrackableBehaviour mTrackableBehaviour;

        #endregion // PRIVATE_MEMBER_VARIABLES

        #region UNTIY_MONOBEHAVIOUR_METHODS

        /// <summary>
        /// If the object has no TrackableBehaviour, nothing is registered and no tracking callbacks
        /// arrive.
        /// </summary>
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS

        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Detected, tracked and extended-tracked all count as found. Every other status,
            // including not found, counts as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        #endregion // PUBLIC_METHODS

        #region PRIVATE_METHODS

        private void OnTrackingFound()
        {
            // Passing true includes inactive children, so their components are switched too.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            
            
                // Enable rendering:
                foreach (Renderer component in rendererComponents)
                    component.enabled = true;                

                // Enable colliders:
                foreach (Collider component in colliderComponents)
                    component.enabled = true;

            // This looks up the object named Player, and it runs on every found event.
            if (GameObject.Find("Player").GetComponent<PlayerMenuController>().AR)
            {
                GameObject.Find("Player").GetComponent<PlayerMenuController>().ARHelp.SetActive(false);                
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        /// <summary>
        /// Mirrors OnTrackingFound. It shows ARHelp again so the user is prompted to find the
        /// target.
        /// </summary>
        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

                // Disable rendering:
                foreach (Renderer component in rendererComponents)
                    component.enabled = false;

                // Disable colliders:
                foreach (Collider component in colliderComponents)
                    component.enabled = false;

            // Unlike OnTrackingFound, this uses the hierarchy path AllPrefabs/Player, so the
            // player must sit directly under AllPrefabs.
            if (GameObject.Find("AllPrefabs/Player").GetComponent<PlayerMenuController>().AR)
            {
                GameObject.Find("AllPrefabs/Player").GetComponent<PlayerMenuController>().ARHelp.SetActive(true);
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion // PRIVATE_METHODS
    }
}
