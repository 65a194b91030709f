using UnityEngine;

/// <summary>
/// Session setup chosen in the menu. The object, named "ReflexVRData", survives the scene load so
/// that ReflexVRInitializer can copy it into the wall; leaving a session destroys it by name and
/// the menu scene makes a fresh one.
/// </summary>
public class ReflexVRData : MonoBehaviour
{
	// Kept copy from an earlier scene, replaced by the fresh one of the menu
	static ReflexVRData _Kept;

	// Wall
	public GridGenerationScript.GameMode Mode = GridGenerationScript.GameMode.REFLEX;
	public bool FlatWall = false;
	public float WallAngle = 90.0f;
	public float SizeMultiplier = 1.0f;
	public float WallScale = 0.6f;
	public float WallHeight = 1.2f;
	public float WallSpacing = 0.25f;
	public Vector2Int CubeMatrix = new Vector2Int(5, 3);

	// Session
	public float SessionTime = 0.0f;
	public float DelayText = 2.5f;
	public float BlocksTimer = 5.0f;
	public bool Trap = false;

	// Sequence
	public bool FreeMode = false;
	public int SequenceIndex = 0;
	public float SequenceSpeed = 1.0f;
	public float VerticalSpacing = 0.15f;
	public int OttavaNumber = 4;

	// Stroop
	public bool ConditionIsTextContent = true;
	public string ColorToPress = "Rouge";

	void Awake()
	{
		// A copy still kept from a session that did not destroy it gives way to this one, so
		// that GameObject.Find("ReflexVRData") only ever sees one.
		if (_Kept != null && _Kept != this)
		{
			Destroy(_Kept.gameObject);
		}
		_Kept = this;

		DontDestroyOnLoad(gameObject);
	}
}
