/*
 * Builds file paths under a platform root and creates every directory along them. On iOS and
 * Android the root is persistentDataPath plus a GC folder; elsewhere it is the working directory.
 */
using UnityEngine;

public static class ApplicationRuntimePlatformPath
{
	/// <summary>
	/// Example: on desktop, "save/data.bin" creates ./save/ and returns "./save/data.bin". A name
	/// without a slash is returned unchanged, with no root added.
	/// </summary>
	public static string CreateDirectoryFromFilePath(string dir)
	{
		string[] path = dir.Split('/');
		if(1 < path.Length)
		{
            return CreateDirectory( string.Join("/", path, 0, path.Length - 1) ) + path[path.Length - 1];
		}
		return dir;
	}

	public static string CreateDirectory(string dir)
	{
		return CreateDirectory(dir, true);
	}

	public static string CreateDirectory(string dir, bool createDir)
	{
		var path = dir.Split('/');

		if (path.Length > 0)
		{
			var root = (dir[0] == '/' ? "/" : string.Empty);
			root = GetRoot() + root;

			foreach (var p in path)
			{
				// Each segment is appended with a trailing slash, so the returned path always ends
				// in "/".
				root += p + "/";
				if (createDir)
				{
					System.IO.Directory.CreateDirectory(root);
				}
			}

			return root;
		}

		DebugManager.G_SetDebugError("File Directory Error! : " + dir);
        Debug.Break();
		return null;
	}

	static string GetRoot()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				{
					System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/GC/");
					return Application.persistentDataPath + "/GC/";
				}
			default:
				return "./";
		}
	}
}
