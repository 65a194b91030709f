using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the wall under this object, which the cube scripts walk from the cube upwards:
/// this object → one row object (first child) → one holder per cube → child 0 "Cube" and
/// child 1 the balloon marker.
/// Each holder is a copy of CubePrefab, whose child 0 carries a trigger Collider, a MeshRenderer,
/// two AudioSources (activation sound, touch sound), a ParticleSystem, CubeInformations and a child
/// "Text" (TextMeshPro), and whose child 1 carries a MeshRenderer. The generator adds the mode's
/// action script (CubeTextColorAction for REFLEX and STROOP, CubeSequenceAction for SEQUENCE).
/// REFLEX and STROOP: CubeMatrix.x columns by CubeMatrix.y rows. SEQUENCE: the twelve keys of one
/// octave, named by their semitone ("0".."11").
/// </summary>
public class GridGenerationScript : MonoBehaviour
{
	/// <summary>
	/// The order matters: TextColorBehaviour shows the score for REFLEX and every later mode.
	/// </summary>
	public enum GameMode
	{
		SEQUENCE,
		REFLEX,
		STROOP
	}

	public GameMode Mode = GameMode.REFLEX;
	public bool FlatWall = false;
	// Degrees of the arc covered by the columns (the flat wall is as long as this arc)
	public float WallAngle = 90.0f;
	// Columns (x) by rows (y)
	public Vector2Int CubeMatrix = new Vector2Int(5, 3);
	public bool FreeMode = false;
	public int OttavaNumber = 4;

	// Holder template: child 0 the cube, child 1 the balloon marker
	public GameObject CubePrefab;

	// Configuration panel sliders
	public Slider CubeSizeSlider;           // multiplier of the template's scale
	public Slider WallDistanceSlider;       // radius of the arc / distance of the flat wall (m)
	public Slider WallHeightSlider;         // height of the wall's middle (m)
	public Slider WallSpacingSlider;        // distance between two rows (m)
	public Slider VerticalSpacingSlider;    // black keys above the white keys (m)

	// Octave in which the key clips sound at their own pitch (DO of octave 4 = middle C)
	const int BaseOttava = 4;
	// Black keys: DO#, RE#, FA#, SOL#, LA#
	static readonly int[] _Semitones = { 1, 3, 6, 8, 10 };
	// White keys of one octave
	const int ToneCount = 7;

	GameObject _Grid;

	void Start()
	{
		RegenerateWall();
	}

	/// <summary>
	/// Replaces the wall by a new one built from the current fields and sliders.
	/// </summary>
	public void RegenerateWall()
	{
		if (_Grid != null)
		{
			// Destroy only happens at the end of the frame: the old row is hidden and taken out
			// at once so that the callers, which take the first (active) child, see the new one.
			_Grid.SetActive(false);
			_Grid.transform.SetParent(null);
			Destroy(_Grid);
		}

		_Grid = new GameObject(Mode == GameMode.SEQUENCE ? "Piano" : "Wall");
		_Grid.transform.SetParent(transform);
		_Grid.transform.localPosition = Vector3.zero;
		_Grid.transform.localEulerAngles = Vector3.zero;
		_Grid.transform.localScale = Vector3.one;

		Vector3 scale = CubePrefab.transform.localScale * CubeSizeSlider.value;
		float distance = WallDistanceSlider.value;
		float height = WallHeightSlider.value;

		if (Mode == GameMode.SEQUENCE)
		{
			_BuildPiano(scale, distance, height);
		}
		else
		{
			_BuildMatrix(scale, distance, height);
		}
	}

	void _BuildMatrix(Vector3 scale, float distance, float height)
	{
		float spacing = WallSpacingSlider.value;
		for (int y = 0; y < CubeMatrix.y; y++)
		{
			// Rows are centred on the height, e.g. 3 rows at 1.2 m spaced 0.25 m: 0.95, 1.2, 1.45
			float rowHeight = height + (y - (CubeMatrix.y - 1) / 2.0f) * spacing;
			for (int x = 0; x < CubeMatrix.x; x++)
			{
				GameObject holder = _CreateHolder(x + "_" + y, scale);
				_PlaceHolder(holder.transform, x, CubeMatrix.x, distance, rowHeight);
			}
		}
	}

	void _BuildPiano(Vector3 scale, float distance, float height)
	{
		float verticalSpacing = VerticalSpacingSlider.value;
		SequenceBehaviour sequence = _GetActivatedSequenceBehaviour();

		// White keys take the columns in order; a black key sits between the white keys on
		// each side of it, raised by the vertical spacing.
		int tone = 0;
		for (int semitone = 0; semitone < 12; semitone++)
		{
			GameObject holder = _CreateHolder(semitone.ToString(), scale);
			Transform cube = holder.transform.GetChild(0);
			bool isSemitone = System.Array.IndexOf(_Semitones, semitone) >= 0;

			if (isSemitone)
			{
				holder.tag = "Semitone";
				_PlaceHolder(holder.transform, tone - 0.5f, ToneCount, distance, height + verticalSpacing);
			}
			else
			{
				holder.tag = "Tone";
				_PlaceHolder(holder.transform, tone, ToneCount, distance, height);
				tone++;
			}

			// Equal temperament: one semitone is a ratio of 2^(1/12), one octave doubles.
			// E.g. SOL (7) in octave 5 gives 2^(19/12) ≈ 2.997.
			cube.GetComponent<AudioSource>().pitch = Mathf.Pow(2.0f, (semitone + 12 * (OttavaNumber - BaseOttava)) / 12.0f);

			// Resting colour, as CubeSequenceAction gives it back on release
			if (sequence != null)
			{
				Material rest = isSemitone ? sequence.SemitoneMaterial : sequence.ToneMaterial;
				if (rest != null)
				{
					cube.GetComponent<Renderer>().sharedMaterial = rest;
				}
			}
		}
	}

	/// <summary>
	/// Copies the template under the row, sized and fitted with the mode's scripts.
	/// </summary>
	GameObject _CreateHolder(string holderName, Vector3 scale)
	{
		GameObject holder = Instantiate(CubePrefab, _Grid.transform);
		holder.name = holderName;
		holder.SetActive(true);
		holder.transform.localScale = scale;

		GameObject cube = holder.transform.GetChild(0).gameObject;
		cube.name = "Cube";

		// Size given back to the holder by UtilsEventManager.RescaleWallCubes
		cube.GetComponent<CubeInformations>().BaseScale = scale;

		// Only the mode's own script answers the controllers
		if (Mode == GameMode.SEQUENCE)
		{
			cube.AddComponent<CubeSequenceAction>();
		}
		else
		{
			cube.AddComponent<CubeTextColorAction>();
		}

		return holder;
	}

	/// <summary>
	/// Puts a holder on its column (which may fall between two columns) at the given height.
	/// </summary>
	void _PlaceHolder(Transform holder, float column, int columnCount, float distance, float height)
	{
		// Each column sits at the centre of an equal slice, e.g. 90° over 3 columns: -30, 0, 30
		float angle = (column + 0.5f) * WallAngle / columnCount - WallAngle / 2.0f;

		if (FlatWall)
		{
			// Straight line in front, as long as the arc: x is the arc length from the middle
			holder.localPosition = new Vector3(distance * angle * Mathf.Deg2Rad, height, distance);
			holder.localEulerAngles = Vector3.zero;
		}
		else
		{
			// On the arc around this object, turned to face its centre (positive angle to the right)
			holder.localPosition = new Vector3(distance * Mathf.Sin(angle * Mathf.Deg2Rad), height, distance * Mathf.Cos(angle * Mathf.Deg2Rad));
			holder.localEulerAngles = new Vector3(0.0f, angle, 0.0f);
		}
	}

	/// <summary>
	/// The first enabled sequence of this object, or null.
	/// </summary>
	SequenceBehaviour _GetActivatedSequenceBehaviour()
	{
		foreach (SequenceBehaviour sequence in GetComponents<SequenceBehaviour>())
		{
			if (sequence.enabled)
			{
				return sequence;
			}
		}
		return null;
	}
}
