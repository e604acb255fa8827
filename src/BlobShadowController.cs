/*
 * Each frame, holds this object a fixed height above its parent, looking straight down along the
 * parent's heading.
 */
using UnityEngine;

public class BlobShadowController : MonoBehaviour {

	void Update () {
		transform.position = transform.parent.position + Vector3.up * 8.246965f;
		transform.rotation = Quaternion.LookRotation(Vector3.down, transform.parent.forward);
	}
}
