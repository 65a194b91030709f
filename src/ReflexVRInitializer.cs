/*
 * Applies the session settings held by a ReflexVRData object to the scene when it starts. Start
 * looks that object up by name. If it is found, Start copies the mode and wall values onto the
 * container's GridGenerationScript and TextColorBehaviour and mirrors them into the controls under
 * CanvasUI. It then switches on the panels and fields that belong to the chosen game mode. Without
 * a ReflexVRData object the scene keeps its own defaults.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;



public class ReflexVRInitializer : MonoBehaviour
{
	/// <summary>
	/// Settings source; it stays null when no object named ReflexVRData exists, and then Start
	/// changes nothing.
	/// </summary>
	private ReflexVRData _Data;
	public GameObject Container;

	void Start ()
	{
		_Data = GameObject.Find("ReflexVRData")?.GetComponent<ReflexVRData>();
			if (_Data != null)
			{
				// Outside the ReflexVR_Stroop scene the container is switched on; in that scene
				// its active state is left as it is.
				if (SceneManager.GetActiveScene() != SceneManager.GetSceneByName("ReflexVR_Stroop")) {
					Container.SetActive(true);
				}
				
				var gridGenerationScript = Container.GetComponent<GridGenerationScript>();
				// Called on the grid component, so this reads the TextColorBehaviour on the same
				// GameObject as the container's GridGenerationScript.
				var textColorBehaviour = gridGenerationScript.GetComponent<TextColorBehaviour>();
				var go = GameObject.Find("CanvasUI");

				gridGenerationScript.Mode = _Data.Mode;
				gridGenerationScript.FlatWall = _Data.FlatWall;
				gridGenerationScript.WallAngle = _Data.WallAngle;

				// Each control is reached by a path relative to CanvasUI; if a child is renamed or
				// moved, Find returns null and the chained GetComponent call throws.
				go.transform.Find("WallConfigurationPanel/SizeMultiplier/Slider").GetComponent<Slider>().value = _Data.SizeMultiplier;
				go.transform.Find("WallConfigurationPanel/WallLength/Slider").GetComponent<Slider>().value = _Data.WallAngle;
				go.transform.Find("WallConfigurationPanel/FlatWall/Toggle").GetComponent<Toggle>().isOn = _Data.FlatWall;
				go.transform.Find("WallConfigurationPanel/WallDistance/Slider").GetComponent<Slider>().value = _Data.WallScale;
				go.transform.Find("WallConfigurationPanel/SessionTime/Timer").GetComponent<TMP_Text>().text = _Data.SessionTime.ToString();

				// The Intervalle and TextIntervalle fields both show the same DelayText value.
				go.transform.Find("WallConfigurationPanel/Intervalle/InputField").GetComponent<InputField>().text = _Data.DelayText.ToString();
				go.transform.Find("WallConfigurationPanel/TextIntervalle/InputField").GetComponent<InputField>().text = _Data.DelayText.ToString();

				// Setting the opposite value first means the second assignment always changes the
				// toggle, so its onValueChanged listeners run even when it already held Trap.
				go.transform.Find("WallConfigurationPanel/CubeTrap/Toggle").GetComponent<Toggle>().isOn = !_Data.Trap;
				go.transform.Find("WallConfigurationPanel/CubeTrap/Toggle").GetComponent<Toggle>().isOn = _Data.Trap;

				go.transform.Find("WallConfigurationPanel/WallHauteur/Slider").GetComponent<Slider>().value = _Data.WallHeight;
				go.transform.Find("WallConfigurationPanel/WallEspacement/Slider").GetComponent<Slider>().value = _Data.WallSpacing;

				go.transform.Find("WallConfigurationPanel/BlocksTimer/InputField").GetComponent<InputField>().text = _Data.BlocksTimer.ToString();

				// Only REFLEX, SEQUENCE and STROOP get extra setup; any other mode keeps just the
				// common values set above.
				switch (_Data.Mode)
				{
					// Reflex mode shows the cube-matrix size fields and the interval field, and
					// passes the grid size and text delay on.
					case (GridGenerationScript.GameMode.REFLEX):
					
						// Expand reflex panel
						go.transform.Find("WallConfigurationPanel/CubeMatrix").gameObject.SetActive(true);
						go.transform.Find("WallConfigurationPanel/Intervalle").gameObject.SetActive(true);

						go.transform.Find("WallConfigurationPanel/CubeMatrix/XField").GetComponent<TMP_InputField>().text = _Data.CubeMatrix.x.ToString();
						go.transform.Find("WallConfigurationPanel/CubeMatrix/YField").GetComponent<TMP_InputField>().text = _Data.CubeMatrix.y.ToString();

						textColorBehaviour.DelayText = _Data.DelayText;

						gridGenerationScript.CubeMatrix = _Data.CubeMatrix;

						break;

					case (GridGenerationScript.GameMode.SEQUENCE):

						// Expand sequence panel
						if(_Data.FreeMode) 
						{
							go.transform.Find("SessionConfigurationPanel_Sequence/SequenceChoice/Dropdown").GetComponent<TMP_Dropdown>().interactable = false;
							go.transform.Find("SessionConfigurationPanel_Sequence/SequenceSpeed/Slider").GetComponent<Slider>().interactable = false;
							go.transform.Find("SessionConfigurationPanel_Sequence/Button").gameObject.SetActive(false);
						} 
						else 
						{
							go.transform.Find("SessionConfigurationPanel_Sequence/SequenceChoice/Dropdown").GetComponent<TMP_Dropdown>().value = _Data.SequenceIndex;
							go.transform.Find("SessionConfigurationPanel_Sequence/SequenceSpeed/Slider").GetComponent<Slider>().value = _Data.SequenceSpeed;
						}
						
						go.transform.Find("SessionConfigurationPanel_Sequence/VerticalSpacing/Slider").GetComponent<Slider>().value = _Data.VerticalSpacing;
						gridGenerationScript.FreeMode = _Data.FreeMode;

						// Both sequence branches show the Ottavia field and pass OttavaNumber to
						// the grid.
						go.transform.Find("WallConfigurationPanel/Ottavia").gameObject.SetActive(true);
						go.transform.Find("WallConfigurationPanel/Ottavia/Field").GetComponent<TMP_InputField>().text = _Data.OttavaNumber.ToString();
						gridGenerationScript.OttavaNumber = _Data.OttavaNumber;

						break;

					case (GridGenerationScript.GameMode.STROOP):

						// In the ReflexVR_Stroop scene these two panels stay as they are, but
						// their fields and the grid's CubeMatrix are still filled in below.
						if (SceneManager.GetActiveScene() != SceneManager.GetSceneByName("ReflexVR_Stroop")) {
							go.transform.Find("WallConfigurationPanel/CubeMatrix").gameObject.SetActive(true);
						}
						if (SceneManager.GetActiveScene() != SceneManager.GetSceneByName("ReflexVR_Stroop")) {
							go.transform.Find("WallConfigurationPanel/TextIntervalle").gameObject.SetActive(true);
						}
						
						go.transform.Find("WallConfigurationPanel/CubeMatrix/XField").GetComponent<TMP_InputField>().text = _Data.CubeMatrix.x.ToString();
						go.transform.Find("WallConfigurationPanel/CubeMatrix/YField").GetComponent<TMP_InputField>().text = _Data.CubeMatrix.y.ToString();
						gridGenerationScript.CubeMatrix = _Data.CubeMatrix;

						// Stroop mode also hands the word condition, the target colour and the
						// text delay to TextColorBehaviour.
						textColorBehaviour.ConditionIsTextContent = _Data.ConditionIsTextContent;
						textColorBehaviour.ColorToPress = _Data.ColorToPress;
						textColorBehaviour.DelayText = _Data.DelayText;

						break;
				}
			}
	}
}
