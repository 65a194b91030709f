/*
 * A grid cube for the REFLEX and STROOP modes, judged against the TextColorBehaviour on its
 * great-grandparent. A controller touch gives a haptic pulse and fades the cube to the activated
 * material. If the sibling at child index 1 is active, the touch also plays particles and sound,
 * then hides that sibling. On exit the press is scored and reported through InputReceived, the
 * cube fades to the deactivated material and its collider is disabled. Update turns the collider
 * back on when that sibling reappears. In STROOP mode, Update also scores a word left unpressed
 * for DelayText seconds.
 */
using UnityEngine;

public class CubeTextColorAction : MonoBehaviour
{
	[HideInInspector]
	public bool NeedActivation = false;

	/// <summary>
	/// Seconds the current STROOP word has been shown, compared with DelayText in Update.
	/// </summary>
	public float Timer = 0;

	int _CorrectPressed;
	int _TotalPressed;
	GridGenerationScript.GameMode _Mode;
	Material GreyMat;
	Material WhiteMat;
	ParticleSystem particles;
	AudioSource audioSource;
	UtilsEventManager utils;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Controller (left)" || other.gameObject.name == "Controller (right)")
		{
			other.GetComponent<ControllerManager>().HapticWhitPower(5000);

			TextColorBehaviour textColorBehavior = transform.parent.parent.parent.GetComponent<TextColorBehaviour>();

			StartCoroutine(MaterialToolScript.FadeOutToAssignedMaterial(gameObject, textColorBehavior.ActivatedMaterial, 0));

			// Effects play only while the sibling is still visible, so a second touch after it is
			// hidden is silent.
			if (transform.parent.GetChild(1).gameObject.activeInHierarchy)
			{
				particles.Play();
				audioSource.Play();
			}
			transform.parent.GetChild(1).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// While overlapping objects named "Cube" or "Plane", asks UtilsEventManager to reset the cube
	/// size or the vertical spacing, passing this cube's world height.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if(other.transform.name == "Cube")
			transform.parent.parent.parent.GetComponent<UtilsEventManager>().ResetCubeSize();
		if(other.transform.name == "Plane")
			transform.parent.parent.parent.GetComponent<UtilsEventManager>().ResetVerticalSpacing(transform.position.y);
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "Controller (left)" || other.gameObject.name == "Controller (right)")
		{
			TextColorBehaviour textColorBehavior = transform.parent.parent.parent.GetComponent<TextColorBehaviour>();

			switch (_Mode)
			{
			case GridGenerationScript.GameMode.REFLEX:
				// Clearing the flag makes a repeat touch on the same cube report false.
				if (NeedActivation)
				{
					NeedActivation = false;
					_CorrectPressed++;
					textColorBehavior.InputReceived(true, gameObject);
				}
				else
				{
					textColorBehavior.InputReceived(false, gameObject);
				}
				break;

			case GridGenerationScript.GameMode.STROOP:
				// Example: with ColorToPress "Red", a label reading "Red" in a blue material is
				// correct when ConditionIsTextContent is true and wrong otherwise, unless the
				// material's name is exactly "Red".
				if ((textColorBehavior.ConditionIsTextContent && transform.Find("Text").GetComponent<TMPro.TextMeshPro>().text == textColorBehavior.ColorToPress) ||
					(!textColorBehavior.ConditionIsTextContent && transform.Find("Text").GetComponent<TMPro.TextMeshPro>().material.name == textColorBehavior.ColorToPress))
				{
					//correct
					_CorrectPressed++;
					textColorBehavior.InputReceived(true, gameObject);
				}
				else if (transform.Find("Text").GetComponent<TMPro.TextMeshPro>().text != "")
				{
					textColorBehavior.InputReceived(false, gameObject);
				}
				if (transform.Find("Text").GetComponent<TMPro.TextMeshPro>().text != "")
					_TotalPressed++;
				// Clearing the label marks the word as consumed; Update and the count above test
				// for an empty label.
				transform.Find("Text").GetComponent<TMPro.TextMeshPro>().text = "";
				break;
			}

			// Disabling the collider keeps a cube from being scored twice until Update re-enables
			// it.
			StartCoroutine(MaterialToolScript.FadeOutToAssignedMaterial(gameObject, textColorBehavior.DeactivatedMaterial, 0));
			transform.GetComponent<Collider>().enabled = false;
		}
	}

	// Start is called before the first frame update
	void Start()
    {
		_Mode = transform.parent.parent.parent.GetComponent<GridGenerationScript>().Mode;
		GreyMat = Resources.Load<Material>("Materials/Gris");
		WhiteMat = Resources.Load<Material>("Materials/Blanc");
		particles = GetComponent<ParticleSystem>();
		// Uses the second AudioSource, so the cube needs at least two.
		audioSource = GetComponents<AudioSource>()[1];
		utils = transform.parent.parent.parent.GetComponent<UtilsEventManager>();
	}

    // Update is called once per frame
    void Update()
    {
        if(transform.parent.GetChild(1).gameObject.activeInHierarchy)
		{
			transform.GetComponent<Collider>().enabled = true;
		}
		if (_Mode == GridGenerationScript.GameMode.STROOP && transform.Find("Text").GetComponent<TMPro.TextMeshPro>().text != "")
		{
			// The cube shows grey while a word is on display.
			GetComponent<MeshRenderer>().material = GreyMat;
			TextColorBehaviour textColorBehavior = transform.parent.parent.parent.GetComponent<TextColorBehaviour>();
			Timer += Time.deltaTime;
			if (Timer >= textColorBehavior.DelayText)
			{
				// An unpressed word that does not match ColorToPress counts as a correct
				// rejection, and a matching one as a miss. For example, with DelayText 2, a
				// non-matching word left for 2 seconds reports true.
				if(utils.StartSequence)
				{
					if ((textColorBehavior.ConditionIsTextContent && transform.Find("Text").GetComponent<TMPro.TextMeshPro>().text != textColorBehavior.ColorToPress) ||
					(!textColorBehavior.ConditionIsTextContent && transform.Find("Text").GetComponent<TMPro.TextMeshPro>().material.name != textColorBehavior.ColorToPress))
					{
						//correct
						_CorrectPressed++;
						textColorBehavior.InputReceived(true, gameObject);
					}
					else
					{
						textColorBehavior.InputReceived(false, gameObject);
					}
					_TotalPressed++;
				}

				// The cleared label stops this timing branch on later frames and restores the
				// white material.
				transform.Find("Text").GetComponent<TMPro.TextMeshPro>().text = "";
				GetComponent<MeshRenderer>().material = WhiteMat;
			}
		}

	}
 }
