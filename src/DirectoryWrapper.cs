using System.IO;

/// <summary>
/// Folders under the profile path.
/// </summary>
public static class DirectoryWrapper
{
	public static bool Exists(string path)
	{
		return Directory.Exists(path);
	}

	public static void CreateDirectory(string path)
	{
		Directory.CreateDirectory(path);
	}
}
