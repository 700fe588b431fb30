/// <summary>
/// Fixed resource strings: the atlas folder path and the storage atlas name.
/// </summary>
public class ResourcePath
{
	public const string ATLAS_PATH = "Atlas/";
	public const string TYPE_STORAGE_ATLAS = "storage";
}
