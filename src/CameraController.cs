/*
 * Controls the main camera: the scroll wheel zooms by changing the orthographic size, and holding
 * the middle mouse button pans.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private float minFOV = 5;
    [SerializeField]
    private float maxFOV = 55;

    private float sensitivity = 10;

    private Vector3 origin;

    // Update is called once per frame
    void Update()
    {
        zoomCam();

        moveCam();
    }

    private void zoomCam() {
        float fov = Camera.main.orthographicSize;
        fov -= Input.GetAxis("Mouse ScrollWheel") * sensitivity;
        // Scroll input times 10 is subtracted, e.g. an input of 0.1 shrinks the size by 1; the
        // clamp keeps the size between 5 and 55.
        fov = Mathf.Clamp(fov, minFOV, maxFOV);
        Camera.main.orthographicSize = fov;
    }

    private void moveCam()
    {
        // The press frame only records the anchor point, so panning starts on the next frame.
        if (Input.GetMouseButtonDown(2)) { 
            
            origin = Input.mousePosition;
            return;
        }

        if (!Input.GetMouseButton(2)){

            return;
        }

        // The cursor's offset from the press point, in viewport units and times 3, is applied
        // every frame while the button is held, so the camera keeps moving while the cursor stays
        // away from that point.
        Vector3 camPos = Camera.main.ScreenToViewportPoint(Input.mousePosition - origin);
        Vector3 move = new Vector3(camPos.x * 3, camPos.y * 3, 0);
        transform.Translate(move, Space.Self);
    }

}
