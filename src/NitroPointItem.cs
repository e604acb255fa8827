/*
 * Draws an icon gizmo at this item's position so it is visible in the scene view.
 */
using UnityEngine;

	[ExecuteInEditMode]
	public class NitroPointItem : ItemBase
	{
	    void OnDrawGizmos()
        {
            Gizmos.DrawIcon(transform.position, "btn_n2o_val.png", false);
		}
	}
