/*
 * A piano-key cube that changes its material and plays its sound when touched, taking materials
 * and input state from whichever SequenceBehaviour is enabled on its great-grandparent. In free
 * mode every trigger contact presses and releases the note. Otherwise a controller touch counts
 * only while the sequence is waiting for input, and it is correct only if the key was highlighted
 * first. A correct touch is forwarded to InputReceived, and a wrong one just shows the wrong
 * material. Start reads the mode from the GridGenerationScript on the same ancestor, so the cube
 * must sit three levels below it.
 */
using UnityEngine;

public class CubeSequenceAction : MonoBehaviour
{
	/// <summary>
	/// Marks the key as the next expected one; HighlightPianoNote sets it and a press clears it
	/// outside free mode.
	/// </summary>
	[HideInInspector]
	public bool NeedActivation = false;

	int _CorrectPressed;
	int _TotalPressed;
	GridGenerationScript.GameMode _Mode;
	bool _FreeMode;

	public void PressPianoNote()
	{
		SequenceBehaviour seqBehaviour = _GetActivatedSequenceBehaviour();
		if (seqBehaviour != null)
		{
			GetComponent<Renderer>().sharedMaterial = seqBehaviour.ActivatedMaterial;
			Debug.Log(gameObject.name);
		}

		GetComponent<AudioSource>().Play();
		// Needs an object named "Debug" with a TextMeshPro; the parent's name is shown as the
		// pitch.
		GameObject.Find("Debug").GetComponent<TMPro.TextMeshPro>().text = "Pitch: " + transform.parent.name;
		if (!_FreeMode)
			NeedActivation = false;
	}

	public void ReleaseCorrectPianoNote()
	{
		SequenceBehaviour seqBehavior = _GetActivatedSequenceBehaviour();
		if (seqBehavior != null)
		{
			// A parent tagged neither Tone nor Semitone keeps the pressed material.
			if (transform.parent.gameObject.tag == "Tone")
				GetComponent<Renderer>().sharedMaterial = seqBehavior.ToneMaterial;
			else if (transform.parent.gameObject.tag == "Semitone")
				GetComponent<Renderer>().sharedMaterial = seqBehavior.SemitoneMaterial;
		}
	}

	public void WrongPressPianoNote()
	{
		SequenceBehaviour seqBehavior = _GetActivatedSequenceBehaviour();
		if (seqBehavior != null)
		{
			GetComponent<Renderer>().sharedMaterial = seqBehavior.WrongMaterial;
		}
	}

	public void ReleaseWrongPianoNote()
	{
		SequenceBehaviour seqBehavior = _GetActivatedSequenceBehaviour();
		if (seqBehavior != null)
		{
			GetComponent<Renderer>().sharedMaterial = seqBehavior.HighlightMaterial;
		}
	}

	public void HighlightPianoNote()
	{
		SequenceBehaviour seqBehavior = _GetActivatedSequenceBehaviour();
		if (seqBehavior != null)
		{
			GetComponent<Renderer>().sharedMaterial = seqBehavior.HighlightMaterial;

			if (!_FreeMode)
				NeedActivation = true;
		}
	}

	/// <summary>
	/// Returns the first enabled SequenceBehaviour, or null when none is enabled, in which case
	/// every material change is skipped.
	/// </summary>
	SequenceBehaviour _GetActivatedSequenceBehaviour()
	{
		SequenceBehaviour[] seqBehaviours = transform.parent.parent.parent.GetComponents<SequenceBehaviour>();
		for (int i = 0; i < seqBehaviours.Length; i++)
		{
			if (seqBehaviours[i].enabled == true)
				return seqBehaviours[i];
		}

		return null;
	}

	void OnTriggerEnter(Collider other)
	{
		if (_FreeMode)
		{
			PressPianoNote();
		}
		else
		{
			SequenceBehaviour seqBehavior = _GetActivatedSequenceBehaviour();
			if (seqBehavior != null)
			{
				// Only the two controller objects, matched by exact name, count as presses.
				if (other.gameObject.name == "Controller (left)" || other.gameObject.name == "Controller (right)")
				{
					if (seqBehavior.WaitingForInput)
					{
						if (NeedActivation)
						{
							PressPianoNote();
							seqBehavior.InputReceived(gameObject);
						}
						else
						{
							WrongPressPianoNote();
						}
					}
				}
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (_FreeMode)
		{
			ReleaseCorrectPianoNote();
		}
		else
		{
			SequenceBehaviour seqBehavior = _GetActivatedSequenceBehaviour();
			if (seqBehavior != null)
			{
				if (other.gameObject.name == "Controller (left)" || other.gameObject.name == "Controller (right)")
				{
					if (seqBehavior.WaitingForInput)
					{
						// A correct press has already cleared the flag, so a key still flagged on
						// exit goes back to its highlight; a cleared key returns to its tone or
						// semitone colour.
						if (NeedActivation)
						{
							ReleaseWrongPianoNote();
						}
						else
						{
							ReleaseCorrectPianoNote();
						}
					}
				}
			}
		}
	}

    // Start is called before the first frame update
    void Start()
    {
		// Both settings are read once, so later changes on the grid are not picked up.
		_Mode = transform.parent.parent.parent.GetComponent<GridGenerationScript>().Mode;
		_FreeMode = transform.parent.parent.parent.GetComponent<GridGenerationScript>().FreeMode;

		if (_FreeMode)
			NeedActivation = true;
	}

}
