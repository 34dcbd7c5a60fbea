/// <summary>
/// The suffix of every tag that the game saves.
/// </summary>
public class IndexGreatUUID
{
    public const string jiamistr = "aac43d08a3d34ad4b6e2540bbfaaeb6f";
}
