/// <summary>
/// Names four material kinds and maps each to a directory string. GetDirectory returns string.Empty
/// for every kind, including values outside the enum.
/// </summary>
public enum MaterialType { Character, Effect, Item, Map }

public class Folder
{
    public Folder()
    {
    }

    public static string GetDirectory( MaterialType type )
    {
        switch ( type )
        {
            case MaterialType.Character:
                return string.Empty;
            case MaterialType.Effect:
                return string.Empty;
			case MaterialType.Item:
				return string.Empty;
			case MaterialType.Map:
				return string.Empty;
            default:
                return string.Empty;
        }
    }
}
