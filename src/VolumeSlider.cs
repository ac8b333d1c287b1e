/*
 * Forwards the music and effect slider values to the AudioController singleton whenever either
 * slider changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour
{
    [SerializeField]
    private Slider effectSlider;
    [SerializeField]
    private Slider bgSlider;

    private void Start()
    {
        // The singleton is read at each change, not when the listener is added.
        bgSlider.onValueChanged.AddListener((val) => 
        {
            AudioController.singleton.changeMusicVolume(val);
        });

        effectSlider.onValueChanged.AddListener((val) => 
        {
            AudioController.singleton.changeEffectVolume(val);
        });
    }
}
