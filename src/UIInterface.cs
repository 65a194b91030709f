/*
 * Copies the value of each of five sliders into its paired text label every frame. A slider left
 * unassigned leaves its label untouched.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UserInterface are componant to manage User interface
/// </summary>
public class UIInterface : MonoBehaviour
{
	//--- Itf (interface) ------------------------------------
	[SerializeField]
	private Slider m_slider_spacing;

	[SerializeField]
	private Text m_text_spacing;

	//--- Fct (function) ------------------------------------
	[SerializeField]
	private Slider m_slider_length;

	[SerializeField]
	private Text m_text_length;

	//--- Param (parameters or configuration) ------------------------------------
	[SerializeField]
	private Slider m_slider_size;

	[SerializeField]
	private Text m_text_size;

	[SerializeField]
	private Slider m_slider_ladder;

	[SerializeField]
	private Text m_text_ladder;

	[SerializeField]
	private Slider m_slider_speed;

	[SerializeField]
	private Text m_text_speed;

	private void Start()
	{
	}

	private void Update()
	{
		if (m_slider_spacing != null)
		{
			m_text_spacing.text = m_slider_spacing.value.ToString("0.0");
		}

		if (m_slider_length != null)
		{
			m_text_length.text = m_slider_length.value.ToString("0.0");
		}

		if (m_slider_size != null)
		{
			// Size keeps two decimals, so 0.25 reads "0.25". Every other slider is rounded to one
			// decimal.
			m_text_size.text = m_slider_size.value.ToString("0.00");
		}

		if (m_slider_ladder != null)
		{
			m_text_ladder.text = m_slider_ladder.value.ToString("0.0");
		}

		if (m_slider_speed != null)
		{
			m_text_speed.text = m_slider_speed.value.ToString("0.0");
		}
	}
}
