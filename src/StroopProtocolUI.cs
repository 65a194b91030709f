/*
 * Hides every object in m_UIGO while this object's Toggle is on and shows them while it is off,
 * syncing on enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class StroopProtocolUI : MonoBehaviour
{
    public GameObject[] m_UIGO;

	void OnEnable()
	{
		activ(GetComponent<Toggle>().isOn);
	}
 
	void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void activ(bool _activ )
	{
		foreach (var item in m_UIGO)
		{
			item.SetActive(!_activ);
		}
		
	}
}
