/*
 * Plays a note sequence on a grid's piano cubes, then guides the player through it. PlaySequence
 * presses each note in turn and pauses between them, then sets WaitingForInput and highlights the
 * first note. Each InputReceived call then highlights the following note.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SequenceBehaviour : MonoBehaviour
{
	/// <summary>
	/// Values are semitone offsets within one octave, 0 to 11; their decimal strings are the names
	/// of the note objects in the grid.
	/// </summary>
	public enum PianoNote
	{
		DO = 0,
		RE = 2,
		MI = 4,
		FA = 5,
		SOL = 7,
		LA = 9,
		SI = 11,
		DO_D = 1,
		RE_D = 3,
		FA_D = 6,
		SOL_D = 8,
		LA_D = 10
	}

	[HideInInspector] public bool WaitingForInput;
	public Material ToneMaterial;
	public Material SemitoneMaterial;
	public Material HighlightMaterial;
	public Material WrongMaterial;
	public Material ActivatedMaterial;
	public List<PianoNote> Sequence;
	public List<float> Breaks;
	public GameObject ConfigurationPanel;

	GridGenerationScript.GameMode _Mode;
	int _IndexSequence = 0;

	/// <summary>
	/// Advances to the next note and highlights it without checking which cube was pressed; past
	/// the last note nothing is highlighted.
	/// </summary>
	public void InputReceived(GameObject cube) {
		_IndexSequence++;
		if(_IndexSequence < Sequence.Count)
		{
			var semitone = ((int)Sequence[_IndexSequence]).ToString();
			_ActivatePianoNote(semitone);
		}

	}

	public IEnumerator PlaySequence() {

		WaitingForInput = false;
		GameObject oldGO = null;
		yield return new WaitForSeconds(1);
		for(int i = 0; i < Sequence.Count; i++) {
			var semitone = ((int)Sequence[i]).ToString();
			// Only the first child of this object that is active in the hierarchy is searched,
			// because of the break below.
			foreach (Transform parent in transform)
			{
				if(parent.gameObject.activeInHierarchy)
				{
					foreach (Transform child in parent)
					{
						if(child.gameObject.name == semitone)
						{
							if(oldGO != null) {
								oldGO.transform.Find("Cube").GetComponent<CubeSequenceAction>().ReleaseCorrectPianoNote();
							}
							child.transform.Find("Cube").GetComponent<CubeSequenceAction>().PressPianoNote();
							oldGO = child.gameObject;
						}
					}
					break;
				}
			}
			// The pause is Breaks[i] divided by the speed slider value, e.g. a 0.5 s break at
			// speed 2 waits 0.25 s; Breaks needs an entry for every note.
			yield return new WaitForSeconds(Breaks[i] / ConfigurationPanel.transform.Find("SequenceSpeed/Slider").GetComponent<Slider>().value);
		}

		if(oldGO != null) {
			oldGO.transform.Find("Cube").GetComponent<CubeSequenceAction>().ReleaseCorrectPianoNote();
		}

		WaitingForInput = true;
		_IndexSequence = 0;
		// Needs at least one note in Sequence, since index 0 is read here.
		var nextSemitone = ((int)Sequence[_IndexSequence]).ToString();
		_ActivatePianoNote(nextSemitone);
	}

	void _ActivatePianoNote(string semitoneNote) {

		foreach (Transform parent in transform)
		{
			if(parent.gameObject.activeInHierarchy)
			{
				foreach (Transform child in parent)
				{
					if(child.gameObject.name == semitoneNote)
					{
						child.transform.Find("Cube").GetComponent<CubeSequenceAction>().HighlightPianoNote();
					}
				}
				break;
			}
		}
	}

	void Start() {
		_Mode = GetComponent<GridGenerationScript>().Mode;
	}

}
