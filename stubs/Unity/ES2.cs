// Stand-in for Easy Save 2 (ES2): saves lists under an identifier as files in a folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class ES2Settings { }

public static class ES2
{
	/// <summary>The folder that saved data goes to.</summary>
	public static string folder = Path.Combine (Application.persistentDataPath, "ES2");

	static string PathOf (string identifier) { return Path.Combine (folder, identifier); }

	public static void Save<T> (List<T> data, string identifier)
	{
		Directory.CreateDirectory (folder);
		File.WriteAllBytes (PathOf (identifier), data.Cast<byte> ().ToArray ());
	}

	public static List<T> LoadList<T> (string identifier)
	{
		return File.ReadAllBytes (PathOf (identifier)).Cast<T> ().ToList ();
	}

	public static bool Exists (string identifier) { return File.Exists (PathOf (identifier)); }
	public static void Delete (string identifier) { File.Delete (PathOf (identifier)); }
}
