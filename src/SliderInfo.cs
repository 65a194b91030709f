/// <summary>
/// Noter ici toutes les infos relatifs aux sliders
/// </summary>
public class SliderInfo
{
    public float BeginValue; // Valeur de début du slider
    public float EndValue; // Valeur de fin du slider
    public float DefaultValue; // Valeur par défaut du slider
    /// <summary>
    /// When true the pink plane moves instead of the cursor along y.
    /// </summary>
    public bool MovePlain; // Indique si il faut déplacer le plan rose à la place du curseur en y ou l'inverse

    public SliderInfo()
    {
        // Defaults give a 0 to 1 range starting at 0.
        BeginValue = 0;
        EndValue = 1.0f;
        DefaultValue = 0;
        MovePlain = false;
    }

    public SliderInfo(float beginValue, float endValue, float defaultValue, bool movePlain)
    {
        BeginValue = beginValue;
        EndValue = endValue;
        DefaultValue = defaultValue;
        MovePlain = movePlain;
    }

    public SliderInfo(SliderInfo other)
    {
        BeginValue = other.BeginValue;
        EndValue = other.EndValue;
        DefaultValue = other.DefaultValue;
        MovePlain = other.MovePlain;
    }

    public SliderInfo Clone()
    {
        return new SliderInfo(this);
    }
}
