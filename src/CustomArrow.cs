using UnityEngine;
using UnityEngine.UI;

public class CustomArrow : MonoBehaviour
{
    /// <summary>
    /// Tous les éléments de custom arrow
    /// </summary>
    public Transform customArrow;

    /// <summary>
    /// Base de la fleche
    /// </summary>
    public Transform customArrowBody;

    /// <summary>
    /// Cercle autour de la fleche
    /// </summary>
    public Transform customArrowHead;

    /// <summary>
    /// Connexion au controlleur de la scène
    /// </summary>
    public NewWallManager newWallManager;

    private void Start()
    {
        Refresh();
    }

    private void Update()
    {
        Refresh();
    }

    /// <summary>
    /// Called every frame so the arrow follows slider changes without any event wiring.
    /// </summary>
    private void Refresh()
    {
        // On initialise les variables :
        float arrowLength = Mathf.Lerp(0.075f, 0.275f, newWallManager.Slider_ArrowLength.GetPercentage() / 100f);
        // Percentage 0 to 100 maps to length 0.075 to 0.275; for example 50 percent gives 0.175.
        float arrowInclinaison = newWallManager.Slider_ArrowInclinaison.GetValue();

        // On met à jour les données dans la fleche :
        customArrowBody.localScale = new Vector3(1, arrowLength, 1);
        // The head sits at the tip of the scaled body, so it moves with the length.
        customArrowHead.localPosition = new Vector3(0, arrowLength, 0);
        // Tilt only about the local x axis; the slider value is used directly as degrees.
        customArrow.localEulerAngles = new Vector3(arrowInclinaison, 0, 0);
    }
}
