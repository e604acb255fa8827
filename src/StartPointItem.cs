/*
 * Draws an icon at this object's position in the scene view so the start point can be seen.
 */
using UnityEngine;


    [AddComponentMenu("Racing Game Kit/Start Finish/Start Point")]
    [ExecuteInEditMode]
    public class StartPointItem : MonoBehaviour
    {
        void OnDrawGizmos()
        {
            // Passing false keeps the icon from scaling with camera distance.
            Gizmos.DrawIcon(transform.position, "icon_startpoint.tif", false);
        }
    }
