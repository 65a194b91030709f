using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slider with a formatted label. The stored value is the displayed value divided by coefValue.
/// </summary>
[ExecuteInEditMode]
public class SliderBlock : MonoBehaviour {
    public Slider slider;
    public Text value;
    public string prefixe, suffixe;

    public float coefValue = 1, coefValueMin = 1, coefValueMax = 1;
    public Slider valueMin, valueMax;

    public string format;

    // Use this for initialization
    void Start () {
        if (slider)
        {
            // Keeps the label in sync with the slider; the initial text is set below.
            slider.onValueChanged.AddListener((x) => value.text = GetText());
        }
        value.text = GetText();
	}

    private void Update()
    {
        if (valueMin)
        {
            // Bounds follow other sliders each frame, including in edit mode.
            slider.minValue = valueMin.value * coefValueMin;
        }
        if (valueMax)
        {
            slider.maxValue = valueMax.value * coefValueMax;
        }
    }

    /// <summary>
    /// Get string of value in slider
    /// </summary>
    /// <returns></returns>
    private string GetText()
    {
        return prefixe + GetValue().ToString(format) + suffixe;
    }

    /// <summary>
    /// Return GetValue (vav * coefVal) of slider block
    /// </summary>
    /// <returns></returns>
    public float GetValue()
    {
        // For example, coefValue 0.1 and slider 50 display as 5. The Set methods divide to go the
        // other way.
        return coefValue * slider.value;
    }

    public float GetMinValue()
    {
        return coefValue * slider.minValue;
    }
    public float GetMaxValue()
    {
        return coefValue * slider.maxValue;
    }


    /// <summary>
    /// Return GetValue (vav * coefVal) of slider block
    /// </summary>
    /// <returns></returns>
    public float GetMinPercentageValue()
    {
        return coefValue * slider.minValue;
    }
    public float GetMaxPercentageValue()
    {
        return coefValue * slider.maxValue;
    }

    /// <summary>
    /// Return GetValue (vav * coefVal) of slider block
    /// </summary>
    /// <returns></returns>
    public float GetPercentage()
    {
        return coefValue * slider.value;
    }


    /// <summary>
    /// Set value of slider with value / coefVal
    /// </summary>
    /// <param name="value"></param>
    public void SetValue(float value)
    {
        // A coefValue of zero gives infinity or NaN.
        slider.value = value /coefValue;
    }

    public void SetMinValue(float value)
    {
        slider.minValue = value /coefValue;
    }
    public void SetMaxValue(float value)
    {
        slider.maxValue = value /coefValue;
    }


    /// <summary>
    /// Set value of slider with value / coefVal
    /// </summary>
    /// <param name="value"></param>
    public void SetMinPercentageValue(float value)
    {
        slider.minValue = value / coefValue;
    }
    public void SetMaxPercentageValue(float value)
    {
        slider.maxValue = value / coefValue;
    }

    /// <summary>
    /// Set value of slider with value / coefVal
    /// </summary>
    /// <param name="value"></param>
    public void SetPercentage(float value)
    {
        slider.value = value / coefValue;
    }



}
