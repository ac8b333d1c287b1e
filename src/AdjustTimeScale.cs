using UnityEngine;
using TMPro;

/// <summary>
/// The mouse wheel steps Time.timeScale by 0.1 between about 0.1 and 1, and shows the value on this
/// object's text if there is one.
/// </summary>
public class AdjustTimeScale : MonoBehaviour
{
    TextMeshProUGUI textMesh; 

    void Start()
    {
        textMesh = this.GetComponent<TextMeshProUGUI>(); 
    }

    /// <summary>
    /// Slowing time also slows the spawn timer and agent movement, since both run on scaled time.
    /// </summary>
    void Update()
    {
        // Increase Time Scale
        if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            // Clamp at normal speed
            if (Time.timeScale < 1f)
                Time.timeScale += 0.1f;

            // Adjust fixed delta time according to timescale
            // (this makes physics and other fixed frame rate updates 
            // match the rendered framerate)
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            if (textMesh != null)
            {
                // Repeated 0.1 float steps drift slightly, hence the rounding to two places.
                textMesh.text = "Time Scale : " + System.Math.Round(Time.timeScale, 2);
            }
        }

        // Decrease Time Scale
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            // Clamp at 0.1X Speed (drifted steps reach 0.2 as 0.19999993, hence 0.15)
            if (Time.timeScale > 0.15f)
                Time.timeScale -= 0.1f;

            // Adjust fixed delta time accoring to timescale
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            if (textMesh != null)
                textMesh.text = "Time Scale : " + System.Math.Round(Time.timeScale, 2);
        }
    }

    void OnApplicationQuit()
    {
        // Reset time scale to 1 before quitting
        Time.timeScale = 1f;
        // 0.02 is the base step scaled above, so it is restored together with the time scale.
        Time.fixedDeltaTime = 0.02f;

    }
}
