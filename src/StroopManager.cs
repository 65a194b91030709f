/*
 * Runs a timed five-stage Stroop test once Play is called. Stages 0, 2 and 4 fill and show a panel
 * of colour words, of coloured patches, and of words drawn in another colour. Stages 1 and 3 hide
 * all panels. Each stage lasts its m_Timer entry, which Update counts down and shows on
 * m_Timer_text. After the fifth stage the settings object is destroyed and the menu scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class StroopManager : MonoBehaviour
{
	public TMP_Text m_Timer_text;
	/// <summary>
	/// Seconds per stage, indexed by m_inc; it needs at least five entries.
	/// </summary>
	public float[] m_Timer;
	int m_inc = 0;
	public bool m_play = false;
	public bool m_end = false;
    public GameObject m_pannel1;
	public GameObject m_pannel2;
	public GameObject m_pannel3;
	/// <summary>
	/// Set once a stage's panel is built, so the panel is filled only once; cleared when the stage
	/// ends.
	/// </summary>
	bool m_create = false;
	/// <summary>
	/// Index i in m_colors_str names the colour at index i in m_colors.
	/// </summary>
	string[] m_colors_str;
	Color[] m_colors;

	// Start is called before the first frame update
	void Start()
    {
		m_colors_str = new string[4];
		m_colors_str[0] = "Rouge";
		m_colors_str[1] = "Jaune";
		m_colors_str[2] = "Vert";
		m_colors_str[3] = "Bleu";

		m_colors = new Color[4];
		m_colors[0] = Color.red;
		m_colors[1] = Color.yellow;
		m_colors[2] = Color.green;
		m_colors[3] = Color.blue;
	}

    // Update is called once per frame
    void Update()
    {
        if(m_play && !m_end )
		{
			if (!m_create)
			{
				if (m_inc == 0)
				{
					CreatePannel1();
				}
				else if(m_inc == 1)
				{
					m_pannel1.SetActive(false);
					m_pannel2.SetActive(false);
					m_pannel3.SetActive(false);
				}
				else if (m_inc == 2)
				{
					CreatePannel2();
				}
				else if (m_inc == 3)
				{
					m_pannel1.SetActive(false);
					m_pannel2.SetActive(false);
					m_pannel3.SetActive(false);
				}
				else if (m_inc == 4)
				{
					CreatePannel3();
				}
				m_create = true;
			}
			// Any overshoot below zero is not carried into the next stage.
			m_Timer[m_inc] -= Time.deltaTime;
			m_Timer_text.text = m_Timer[m_inc].ToString("0.0");
			if (m_Timer[m_inc] <= 0)
			{
				m_create = false;
				m_inc++;
			}
			// Checked right after the increment, so m_Timer is never read at index 5 once the last
			// stage ends.
			if (m_inc >= 5)
			{
				m_pannel1.SetActive(false);
				m_pannel2.SetActive(false);
				m_pannel3.SetActive(false);
				m_end = true;
                Destroy(GameObject.Find("ReflexVRData"));
                SceneManager.LoadScene("ReflexVR_Menu");

			}
		}
    }
	/// <summary>
	/// Toggles rather than starts: a second call pauses the countdown, and the next call resumes
	/// it.
	/// </summary>
	public void Play()
	{
		m_play = !m_play;
	}
	void CreatePannel1()
	{
		m_pannel1.SetActive(true);
		m_pannel2.SetActive(false);
		m_pannel3.SetActive(false);
		int lastColorNumber = 0;

		for (int i = 0; i < m_pannel1.transform.childCount; i++)
		{
			int colorNumber = UnityEngine.Random.Range(10, 20);
			do
			{
				// With int bounds, Range excludes the maximum and gives 0 to 3. The loop redraws
				// until the index differs from the previous child's, so the first child never gets
				// 0 while lastColorNumber starts at 0.
				colorNumber = UnityEngine.Random.Range(0, 4);
			} while (lastColorNumber == colorNumber);
			m_pannel1.transform.GetChild(i).GetComponent<Text>().text = m_colors_str[colorNumber];
			lastColorNumber = colorNumber;
		}
	}
	void CreatePannel2()
	{
		m_pannel1.SetActive(false);
		m_pannel2.SetActive(true);
		m_pannel3.SetActive(false);
		int lastColorNumber = 0;

		for (int i = 0; i < m_pannel2.transform.childCount; i++)
		{
			int colorNumber = UnityEngine.Random.Range(10, 20);
			do
			{
				colorNumber = UnityEngine.Random.Range(0, 4);
			} while (lastColorNumber ==  colorNumber);
			m_pannel2.transform.GetChild(i).GetComponent<Image>().color = m_colors[colorNumber];
			lastColorNumber = colorNumber;
		}
	}
	void CreatePannel3()
	{
		m_pannel1.SetActive(false);
		m_pannel2.SetActive(false);
		m_pannel3.SetActive(true);

		int lastColorTextNumber = 0;
		int lastColorBackNumber = 0;

		for (int i = 0; i < m_pannel3.transform.childCount; i++)
		{
			int textColorNumber = UnityEngine.Random.Range(10, 20);
			do
			{
				textColorNumber = UnityEngine.Random.Range(0, 4);
			} while (lastColorTextNumber == textColorNumber);
			int backColorNumber = UnityEngine.Random.Range(10, 20);
			do
			{
				// The ink colour must differ from the word it draws and from the previous child's
				// ink colour.
				backColorNumber = UnityEngine.Random.Range(0, 4);
			} while (backColorNumber == textColorNumber || lastColorBackNumber == backColorNumber);
			m_pannel3.transform.GetChild(i).GetComponent<Text>().text = m_colors_str[textColorNumber];
			m_pannel3.transform.GetChild(i).GetComponent<Text>().color = m_colors[backColorNumber];
			lastColorTextNumber = textColorNumber;
			lastColorBackNumber = backColorNumber;

		}

	}

}
