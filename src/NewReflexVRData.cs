using UnityEngine;

/// <summary>
/// Regroupe toutes les données statiques du programme
/// </summary>
public class NewReflexVRData : MonoBehaviour
{
    /// <summary>
    /// Cette variable sert à assurer la persistence au changement de scène.
    /// Obligatoirement présent pour assurer la persistence des données - Ne pas y toucher.
    /// </summary>
    public static NewReflexVRData instance;

    /// <summary>
    /// Awake est appelé au lancement de l'exécutable.
    /// Il permet d'assurer la persistence au changement de scène.
    /// Obligatoirement présent pour assurer la persistence des données - Ne pas y toucher.
    /// </summary>
    void Awake()
    {
        //check if instance already exists
        if (instance == null)

            //if not, set instance to this
            instance = this;

        //If instance already exists and it's not this:
        else if (instance != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Réglages du mur.
    /// </summary>
    [Header("Wall settings")]

    /// <summary>
    /// Angle horizontal de l'écran.
    /// </summary>
    public int HorizontalAngle;

    /// <summary>
    /// Taille verticale du mur.
    /// </summary>
    public float VerticalHeight;

    /// <summary>
    /// Distance à laquelle est os de la surface du mur.
    /// </summary>
    public float DistanceToBalloons;

    /// <summary>
    /// Hauteur du mur.
    /// </summary>
    public float WallHeight;

    /// <summary>
    /// Choix du mur épais.
    /// </summary>
    public bool UseFlatWall;

    /// <summary>
    /// Offset horizontal du mur.
    /// </summary>
    public float HorizontalAngleOffset;

    /// <summary>
    /// Index du matériaux appliqué aux ballons.
    /// </summary>
    public int materialIndex;

    /// <summary>
    /// Variable contenant tous les matériaux pour les ballons
    /// </summary>
    public Material[] materials;

    /// <summary>
    /// Réglages des ballons ; les durées sont en secondes.
    /// </summary>
    [Header("Balloons settings")]

    /// <summary>
    /// Matrice des ballons - Ligne et colonnes.
    /// </summary>
    public Vector2Int BallonsMatrix;

    /// <summary>
    /// Taille des ballons.
    /// </summary>
    public float BalloonSize;

    /// <summary>
    /// Couleur de base des ballons (lorsqu'ils sont inactifs)
    /// </summary>
    public Color BalloonBaseColor;

    /// <summary>
    /// Couleur de la main droite (lorsque le ballon est survolé avec la main droite)
    /// </summary>
    public Color BalloonRightColor;

    /// <summary>
    /// Couleur de la main gauche (lorsque le ballon est survolé avec la main gauche)
    /// </summary>
    public Color BalloonLeftColor;

    /// <summary>
    /// Couleur des ballons en mode double
    /// </summary>
    public Color BalloonBothColor;

    /// <summary>
    /// Couleur des ballons en mode TRAP
    /// </summary>
    public Color BalloonTrapColor;

    /// <summary>
    /// Temps entre l'apparition de deux ballons.
    /// </summary>
    public float TimeBetweenTwoBalloons = 0.1f;

    /// <summary>
    /// Temps d'affichage d'un ballon
    /// </summary>
    public float BalloonDuration = 0.25f;

    /// <summary>
    /// Choix des positions sur l'écran.
    /// </summary>
    public enum HandType
    {
        /// <summary>
        /// Mains gauche seule, droite seule, les deux ensemble, ou séparées.
        /// </summary>
        LeftHandOnly,
        RightHandOnly,
        BothHands,
        SeparatedHands
    };

    /// <summary>
    /// Réglages de la séquence.
    /// </summary>
    [Header("Sequence settings")]

    /// <summary>
    /// Type de main actuellement en cours - Gauche, droite, deux mains, séparé.
    /// </summary>
    public HandType SequenceHandType;

    /// <summary>
    /// Angle de décalage de la main gauche.
    /// </summary>
    public int SequenceLeftAngleDelta;

    /// <summary>
    /// Angle de décalage de la main droite.
    /// </summary>
    public int SequenceRightAngleDelta;

    /// <summary>
    /// Nombre de cibles en mode TRAP
    /// </summary>
    public float TrapsPercentage = 0.2f;

    /// <summary>
    /// Durée totale de la séquence, en secondes.
    /// </summary>
    public float TotalDuration = 120f;

    /// <summary>
    /// Activation du mode TRAP
    /// </summary>
    public bool EnableTraps;

    /// <summary>
    /// Permet d'afficher tous les paramètres avancés.
    /// </summary>
    public bool advancedSettings;

    /// <summary>
    /// Inclinaison et longueur du bâton.
    /// </summary>
    public float stickTilt;

    public float stickLength = 0.7f;

    /// <summary>
    /// Inverse les mains gauche et droite.
    /// </summary>
    public bool invertedHands;
}
