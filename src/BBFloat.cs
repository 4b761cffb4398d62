/// <summary>A float value a node reads from the level's settings.</summary>
[System.Serializable]
public class BBFloat
{
    public float value;
}
