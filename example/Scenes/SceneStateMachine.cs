using UnityEngine;

namespace ReflexVR.Example
{
    /// <summary>
    /// The calls that a scene's state machines (scene assets) make on its scripts: on the scene's
    /// first frame, after every Start, the platform's Input.json values go into the module; on the
    /// cube wall in STROOP, a new word every DelayText seconds while a session runs.
    /// </summary>
    public class SceneStateMachine : MonoBehaviour
    {
        public CommunicationManagerHandler Link;
        public TextColorBehaviour Words;
        bool imported;
        float wordTimer;

        void Update()
        {
            if (!imported)
            {
                imported = true;
                Link.ImportInputValuesToModule();
            }
            if (Words == null) return;
            if (Words.GetComponent<GridGenerationScript>().Mode == GridGenerationScript.GameMode.STROOP && Words.GetComponent<UtilsEventManager>().StartSequence)
            {
                wordTimer -= Time.deltaTime;
                if (wordTimer <= 0f)
                {
                    wordTimer = Words.DelayText;
                    Words.RestartCoroutine();
                }
            }
            else
            {
                wordTimer = 0f;
            }
        }
    }
}
