/*
 * Turns this object each frame to face the same way as the camera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public Transform cam;

    void Update()
    {
		transform.LookAt(transform.position + cam.forward);
	}
}
