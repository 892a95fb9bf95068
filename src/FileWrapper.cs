using System.IO;

/// <summary>
/// Files under the profile path.
/// </summary>
public static class FileWrapper
{
	public static string ReadAllText(string path)
	{
		return File.ReadAllText(path);
	}

	public static void WriteAllText(string path, string text)
	{
		File.WriteAllText(path, text);
	}

	public static void Delete(string path)
	{
		File.Delete(path);
	}
}
