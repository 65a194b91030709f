/*
 * Runs timed rounds on a grid of cubes and keeps score from the hits reported to it. A session
 * starts and stops through the same configuration button, and its label doubles as the running
 * flag. In REFLEX mode each round lights one random cube, either as a green target or, by chance,
 * as a red trap. Update counts down the round and starts the next one when time runs out. STROOP
 * rounds instead write a color name on a cube, drawn in a possibly different color. Scores and
 * average reaction time are pushed to scene text objects found by name.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TextColorBehaviour : MonoBehaviour
{
    // Materials
    public Material DeactivatedMaterial;
    /// <summary>
    /// Set on the cube of a REFLEX target that must be hit. WrongMaterial marks a trap cube.
    /// </summary>
    public Material NeedActivationMaterial;
    public Material ActivatedMaterial;
    public Material WrongMaterial;
    /// <summary>
    /// Pool for STROOP rounds: a material's name supplies the word shown and its color the ink, so
    /// names must match ColorToPress spellings.
    /// </summary>
    public List<Material> MaterialList;

    // Score Prite
    [HideInInspector]
    public int TotalPressed = 0;
    [HideInInspector]
    public int CorrectPressed = 0;

    // Condition & Timers
    public bool ConditionIsTextContent = true;  // True --> text condition
    /// <summary>
    /// Compared against material names in MaterialList. The word is also shown to the player in the
    /// instruction panel.
    /// </summary>
    public string ColorToPress = "Rouge";
    public float DelayText = 2.5f;
    /// <summary>
    /// Countdown for the current target round, reloaded from BlocksTimer at each new round.
    /// </summary>
    public float TrueTimer = 5.0f;
    public float BlocksTimer = 5.0f;
    /// <summary>
    /// Countdown used instead of TrueTimer while a trap cube is shown.
    /// </summary>
    public float WrongTimer = 0.0f;
    /// <summary>
    /// Trap chance per REFLEX round, used only when Trap is true. Random.Range(0, 100) gives 0..99,
    /// so a value of 20 accepts 0 through 20, 21 chances in 100.
    /// </summary>
    public int WrongPourcent = 20;

    // GP Result
    private UtilsEventManager utils;

    // Reflex
    private double reflexAverage = 0.0f;
    private int nbrReflex = 0;

    // Debug 
    private GridGenerationScript.GameMode _Mode;
    private System.DateTime _LastActivationCube;

    public Camera m_camEye;

    // Wrong is in the game
    public bool WrongIsActiv = false;
    public bool Trap = false;

    /// <summary>
    /// Called with state true for a correct hit. A hit in REFLEX immediately starts the next round,
    /// and its reaction time is measured from _LastActivationCube. Input arriving while the button
    /// does not show the stop label is ignored.
    /// </summary>
    public void InputReceived(bool state, GameObject cube)
    {
        string textStop = "Arrêter la séance";
        if (I2.Loc.LocalizationManager.CurrentLanguage == "English")
            textStop = "Stop the session";

        if (GameObject.Find("CanvasUI/SessionConfigurationPanel_Color/Button").transform.Find("Text").GetComponent<TextMeshProUGUI>().text == textStop)
        {
            if (state)
            {
                CorrectPressed++;
                if (_Mode == GridGenerationScript.GameMode.REFLEX)
                {
                    StartSetCubeBehaviourModeColor();
                }
            }

            TotalPressed++;

            GameObject.Find("Debug").GetComponent<TextMeshPro>().text = $"Score: {CorrectPressed.ToString()} / {TotalPressed.ToString()}";
            GameObject.Find("Debug").GetComponentInChildren<TextMeshProUGUI>().text = $"Score: {CorrectPressed.ToString()} / {TotalPressed.ToString()}";

            // Only a hit of the lit cube has a reaction time.
            if (_Mode == GridGenerationScript.GameMode.REFLEX && state)
            {
                GameObject.Find("Debug").GetComponent<TextMeshPro>().text += $"\nDernier reflexe: {(System.DateTime.Now - _LastActivationCube).TotalSeconds.ToString("0.00")}";
                GameObject.Find("Debug").GetComponentInChildren<TextMeshProUGUI>().text += $"\nDernier reflexe: {(System.DateTime.Now - _LastActivationCube).TotalSeconds.ToString("0.00")}";

                nbrReflex++;

                reflexAverage += (System.DateTime.Now - _LastActivationCube).TotalSeconds;

                // Example: 3 correct out of 4 presses gives 75, shown as "75".
                float GPScore = TotalPressed > 0 ? ((float)CorrectPressed / TotalPressed) * 100 : 0.0f;
                GameObject.Find("ScoreGP").GetComponentInChildren<TextMeshProUGUI>().text = GPScore.ToString("0");
            }
        }
    }

    /// <summary>
    /// Ends a session. StartSequence false makes a waiting round coroutine exit after its delay.
    /// With the counters zeroed, the score shows 0 and the average "0.0".
    /// </summary>
    public void RestartButton()
    {
        gameObject.GetComponent<UtilsEventManager>().StartSequence = false;
        string textStart = "Lancer la séance";
        if (I2.Loc.LocalizationManager.CurrentLanguage == "English")
            textStart = "Start the session";

        GameObject.Find("CanvasUI/SessionConfigurationPanel_Color/Button").transform.Find("Text").GetComponent<TextMeshProUGUI>().text = textStart;
        CorrectPressed = 0;
        TotalPressed = 0;
        nbrReflex = 0;
        reflexAverage = 0;
        WrongIsActiv = false;

        float GPScore = TotalPressed > 0 ? ((float)CorrectPressed / TotalPressed) * 100 : 0.0f;
        GameObject.Find("ScoreGP").GetComponentInChildren<TextMeshProUGUI>().text = GPScore.ToString("0");
        GameObject.Find("ReflexAverageGP").GetComponent<TextMeshProUGUI>().text = reflexAverage.ToString("0.0");

        GameObject.Find("Debug").GetComponent<TextMeshPro>().text = $"Score: {CorrectPressed.ToString()} / {TotalPressed.ToString()}";
        GameObject.Find("Debug").GetComponentInChildren<TextMeshProUGUI>().text = $"Score: {CorrectPressed.ToString()} / {TotalPressed.ToString()}";
    }

    /// <summary>
    /// The same button starts and ends a session. If the label already reads stop, pressing it
    /// leaves the session instead of restarting. Otherwise the label flips to stop and the first
    /// REFLEX round begins.
    /// </summary>
    public void SetCubeBehaviourMode()
    {
        utils.StartSequence = true;
        string textStop = "Arrêter la séance";
        if (I2.Loc.LocalizationManager.CurrentLanguage == "English")
            textStop = "Stop the session";

        GameObject button = GameObject.Find("CanvasUI/SessionConfigurationPanel_Color/Button");
        if (button.transform.Find("Text").GetComponent<TextMeshProUGUI>().text == textStop)
        {
            if (GPIsOn.IsOn())
            {
                // When GPIsOn.IsOn() returns true the whole application quits. Otherwise control
                // returns to the menu scene.
                Application.Quit();
            }
            else
            {
                // A solid clear with an empty culling mask shows nothing while the menu scene
                // loads.
                m_camEye.clearFlags = CameraClearFlags.SolidColor;
                m_camEye.cullingMask = 0;
                Destroy(GameObject.Find("ReflexVRData"));
                SceneManager.LoadScene("ReflexVR_Menu");
            }
            return;
        }

        button.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = textStop;

        StartSetCubeBehaviourModeColor();
    }

    public void StartSetCubeBehaviourModeColor()
    {
        // Stopping the previous round coroutine keeps a single round driving the cubes. This
        // matters because a hit and a timeout can each restart the round.
        if (CoroutineMode != null)
            StopCoroutine(CoroutineMode);
        TrueTimer = BlocksTimer;
        CoroutineMode = SetCubeBehaviourModeColor();
        StartCoroutine(CoroutineMode);
    }

    public void StartSetCubeBehaviourModeText()
    {
        // Storing the coroutine in CoroutineMode lets StartSetCubeBehaviourModeColor stop it
        // later.
        CoroutineMode = SetCubeBehaviourModeText();
        StartCoroutine(CoroutineMode);
    }

    public IEnumerator CoroutineMode;
    IEnumerator SetCubeBehaviourModeColor()
    {
        if (_Mode == GridGenerationScript.GameMode.REFLEX)
        {
            // The hierarchy is assumed to be child 0, then cells, each holding the cube at index 0
            // and a balloon at index 1. Every cell is reset to an inactive cube with a purple
            // balloon and no pending activation.
            int count = transform.GetChild(0).childCount;
            for (int j = 0; j < count; j++)
            {
                transform.GetChild(0).GetChild(j).GetChild(0).GetComponent<Collider>().enabled = true;
                transform.GetChild(0).GetChild(j).GetChild(1).gameObject.SetActive(true);
                transform.GetChild(0).GetChild(j).GetChild(0).GetComponent<MeshRenderer>().material = DeactivatedMaterial;
                transform.GetChild(0).GetChild(j).GetChild(1).GetComponent<MeshRenderer>().material = purpleBalloon;
                transform.GetChild(0).GetChild(j).GetChild(0).GetComponent<CubeTextColorAction>().NeedActivation = false;
            }
        }

        // After the pause, a session stopped by RestartButton ends the round before any cube
        // lights.
        yield return new WaitForSeconds(DelayText);

        if (!utils.StartSequence)
        {
            yield return null;
            yield break;
        }

        // Only the first active child is used, and each branch breaks, so one cube lights per
        // round.
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeInHierarchy)
            {
                if (_Mode == GridGenerationScript.GameMode.REFLEX && WrongPourcent > 0 && Random.Range(0, 100) <= WrongPourcent && Trap)
                {
                    // A trap sets no NeedActivation and no timestamp. While it is active Update
                    // runs WrongTimer instead of TrueTimer.
                    WrongIsActiv = true;
                    WrongTimer = BlocksTimer;

                    // Random.Range with ints excludes the upper bound, so any child index from 0
                    // to childCount - 1 can be picked.
                    GameObject cubeToActivate = t.GetChild(Random.Range(0, t.childCount)).gameObject;

                    if (cubeToActivate != null)
                    {
                        cubeToActivate.transform.Find("Cube").GetComponent<Renderer>().sharedMaterial = WrongMaterial;
                        cubeToActivate.transform.Find("Cube").GetComponent<AudioSource>().Play();
                        cubeToActivate.transform.GetChild(1).gameObject.SetActive(true);
                        cubeToActivate.transform.GetChild(1).GetComponent<MeshRenderer>().material = redBalloon;
                        cubeToActivate.transform.GetChild(0).GetComponent<Collider>().enabled = true;
                    }

                    break;
                }

                else
                {
                    TrueTimer = BlocksTimer;

                    GameObject cubeToActivate = t.GetChild(Random.Range(0, t.childCount)).gameObject;

                    if (cubeToActivate != null)
                    {
                        cubeToActivate.transform.Find("Cube").GetComponent<Renderer>().sharedMaterial = NeedActivationMaterial;
                        cubeToActivate.transform.Find("Cube").GetComponent<AudioSource>().Play();
                        cubeToActivate.transform.Find("Cube").GetComponent<CubeTextColorAction>().NeedActivation = true;
                        cubeToActivate.transform.GetChild(0).GetComponent<Collider>().enabled = true;
                        // Start time for the reaction measured in InputReceived.
                        _LastActivationCube = System.DateTime.Now;
                        cubeToActivate.transform.GetChild(1).gameObject.SetActive(true);
                        cubeToActivate.transform.GetChild(1).GetComponent<MeshRenderer>().material = greenBalloon;
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// After a short pause, one random cube of the first active child gets a colored word.
    /// </summary>
    private IEnumerator SetCubeBehaviourModeText()
    {
        yield return new WaitForSeconds(0.2f);
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeInHierarchy)
            {
                GameObject cubeToActivate = t.GetChild(Random.Range(0, t.childCount)).gameObject;
                if (cubeToActivate != null)
                {
                    Material textMat = MaterialList[Random.Range(0, MaterialList.Count)];
                    Material matMat = MaterialList[Random.Range(0, MaterialList.Count)];

                    // Values 4..9, 6 chances in 10, force the target color into the word or the
                    // ink, depending on ConditionIsTextContent. Otherwise both are random and may
                    // still match. If no material carries that name, the random pick stays.
                    if (Random.Range(0, 10) >= 4)
                    {
                        if (ConditionIsTextContent)
                        {
                            textMat = MaterialList.Find(x => x.name == ColorToPress) ?? textMat;
                        }
                        else
                        {
                            matMat = MaterialList.Find(x => x.name == ColorToPress) ?? matMat;
                        }
                    }

                    cubeToActivate.transform.Find("Cube/Text").GetComponent<TextMeshPro>().material = matMat;

                    cubeToActivate.transform.Find("Cube/Text").GetComponent<TextMeshPro>().color = matMat.color;

                    cubeToActivate.transform.Find("Cube/Text").GetComponent<TextMeshPro>().text = textMat.name;

                    // The instruction panel starts fully transparent. On the first round it is
                    // given a translucent white background.
                    if (GameObject.Find("CanvasUI/PressColorPanel").GetComponent<Image>().color.a == 0)
                    {
                        Color x;
                        ColorUtility.TryParseHtmlString("#FFFFFF32", out x);
                        GameObject.Find("CanvasUI/PressColorPanel").GetComponent<Image>().color = x;
                    }

                    GameObject.Find("CanvasUI/PressColorPanel/PressColor").GetComponent<TextMeshProUGUI>().text = (ConditionIsTextContent ? "Appui sur le texte " : "Appui sur la couleur ") + ColorToPress;
                    cubeToActivate.transform.Find("Cube").GetComponent<AudioSource>().Play();
                    // Restarts the cube's own timer for the new word.
                    cubeToActivate.transform.Find("Cube").GetComponent<CubeTextColorAction>().Timer = 0.0f;
                    break;
                }
                else
                {
                    break;
                }
            }
        }
    }

    void Start()
    {
        utils = GetComponent<UtilsEventManager>();
        // The mode is read once here. Rounds and timeouts later branch on this cached value.
        _Mode = GetComponent<GridGenerationScript>().Mode;

        // This relies on the enum order: every mode declared at or after REFLEX shows the score
        // line at start.
        if (_Mode >= GridGenerationScript.GameMode.REFLEX)
        {
            GameObject.Find("Debug").GetComponent<TextMeshPro>().text = "Score: " + CorrectPressed + " / " + TotalPressed;
            GameObject.Find("Debug").GetComponentInChildren<TextMeshProUGUI>().text = "Score: " + CorrectPressed + " / " + TotalPressed;
        }
    }

    /// <summary>
    /// Score and average are refreshed every frame. The average goes through F1 and commas become
    /// dots, so 2.46 s over 2 reflexes shows "1.2" in any locale.
    /// </summary>
    void Update()
    {
        float GPScore = TotalPressed > 0 ? ((float)CorrectPressed / TotalPressed) * 100 : 0.0f;
        GameObject.Find("ScoreGP").GetComponentInChildren<TextMeshProUGUI>().text = GPScore.ToString("0");

        if (nbrReflex == 0)
            GameObject.Find("ReflexAverageGP").GetComponent<TextMeshProUGUI>().text = 0.ToString();
        else
            GameObject.Find("ReflexAverageGP").GetComponent<TextMeshProUGUI>().text = ((float)reflexAverage / nbrReflex).ToString("F1").Replace(",", ".");

        // Like RestartCoroutine, modes other than REFLEX and STROOP start no round.
        if (utils.StartSequence && _Mode != GridGenerationScript.GameMode.SEQUENCE)
        {
            if (WrongIsActiv)
            {
                // An expired trap means the player correctly held back. The next round starts
                // without adding to TotalPressed.
                WrongTimer -= Time.deltaTime;
                if (WrongTimer <= 0.0f)
                {
                    WrongIsActiv = false;
                    NoInputReceivedWrong();
                }
            }
            else if (!WrongIsActiv)
            {
                TrueTimer -= Time.deltaTime;
                if (TrueTimer <= 0.0f)
                {
                    // An expired target counts as a miss: NoInputReceived raises TotalPressed, but
                    // not CorrectPressed.
                    TrueTimer = BlocksTimer;
                    NoInputReceived(false);
                }
            }
        }
    }

    /// <summary>
    /// Starts a new round after a trap expires. The score is unchanged and the reaction line reads
    /// 0.00.
    /// </summary>
    public void NoInputReceivedWrong()
    {
        StartSetCubeBehaviourModeColor();

        GameObject.Find("Debug").GetComponent<TextMeshPro>().text = $"Score: {CorrectPressed.ToString()} / {TotalPressed.ToString()}";
        GameObject.Find("Debug").GetComponentInChildren<TextMeshProUGUI>().text = $"Score: {CorrectPressed.ToString()} / {TotalPressed.ToString()}";

        GameObject.Find("Debug").GetComponent<TextMeshPro>().text += $"\n0.00";
        GameObject.Find("Debug").GetComponentInChildren<TextMeshProUGUI>().text += $"\n0.00";

        _LastActivationCube = System.DateTime.Now;
    }

    /// <summary>
    /// Starts a new round after a target expires, counting one more press without a correct one.
    /// The state argument is not read.
    /// </summary>
    public void NoInputReceived(bool state)
    {
        StartSetCubeBehaviourModeColor();

        TotalPressed++;

        GameObject.Find("Debug").GetComponent<TextMeshPro>().text = $"Score: {CorrectPressed.ToString()} / {TotalPressed.ToString()}";
        GameObject.Find("Debug").GetComponentInChildren<TextMeshProUGUI>().text = $"Score: {CorrectPressed.ToString()} / {TotalPressed.ToString()}";

        GameObject.Find("Debug").GetComponent<TextMeshPro>().text += $"\n0.00";
        GameObject.Find("Debug").GetComponentInChildren<TextMeshProUGUI>().text += $"\n0.00";

        _LastActivationCube = System.DateTime.Now;
    }

    public void AssignBlocksTimer(string txt)
    {
        float result = 0.0f;
        // Text that does not parse keeps the current timer.
        if (float.TryParse(txt, out result))
            BlocksTimer = result;
    }

    /// <summary>
    /// Like AssignBlocksTimer, text that does not parse keeps the current delay. Parsing follows
    /// the current culture's decimal separator.
    /// </summary>
    public void AssignTextDelay(string txt)
    {
        float result = 0.0f;
        if (float.TryParse(txt, out result))
            DelayText = result;
    }

    /// <summary>
    /// Restarts a round for the cached mode. REFLEX also stops the previous round coroutine, while
    /// STROOP only starts a new one.
    /// </summary>
    public void RestartCoroutine()
    {
        switch (_Mode)
        {
            case GridGenerationScript.GameMode.REFLEX:
                StartSetCubeBehaviourModeColor();
                break;
            case GridGenerationScript.GameMode.STROOP:
                StartSetCubeBehaviourModeText();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Balloon materials for a cell: red marks a trap, green a target, and purple is the reset
    /// state at the start of each REFLEX round.
    /// </summary>
    public Material redBalloon;
    public Material purpleBalloon;
    public Material greenBalloon;
}
