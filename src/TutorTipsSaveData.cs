/// <summary>
/// Declares an empty class with only a public parameterless constructor.
/// </summary>
public class TutorTipsSaveData
{

    public TutorTipsSaveData() { }

}
