/*
 * Drives a slider showing a visitor's satisfaction and tints its fill from a gradient according to
 * how full the bar is.
 */
using UnityEngine;
using UnityEngine.UI;

public class SatisfactionBar : MonoBehaviour
{
    public Slider slider;
    public Gradient gradient;
    public Image fill;

    public void SetMaxSat(int satisfaction)
    {
        slider.maxValue = satisfaction;
        slider.value = satisfaction;

        fill.color = gradient.Evaluate(1f);
    }

    public void SetSat(int satisfaction) { 
        slider.value = satisfaction;
        // normalizedValue is the value's place between min and max, e.g. 50 of 100 picks the
        // gradient's midpoint color.
        fill.color = gradient.Evaluate(slider.normalizedValue);
    }
}
