// Stand-in for the character-generator sample (CharacterGenerator, CharacterElement): it reads a
// config "name|category|element|...", reports it ready, and builds a character object with one
// child a category holding its element and, for "_mat" categories, the material's name.
using System.Collections.Generic;
using UnityEngine;

public class CharacterElement
{
	public string name;
	public string bundleName;
}

public class CharacterGenerator
{
	string characterName;
	readonly Dictionary<string, string> elements = new Dictionary<string, string> ();

	public static CharacterGenerator CreateWithConfig (string config)
	{
		string[] parts = config.Split ('|');
		var g = new CharacterGenerator { characterName = parts [0] };
		for (int i = 1; i + 1 < parts.Length; i += 2) g.elements [parts [i]] = parts [i + 1];
		return g;
	}

	public bool ConfigReady { get { return true; } }
	public float CurrentConfigProgress { get { return 1f; } }

	public void ChangeMaterialElement (string category, string element) { elements [category] = element; }

	public GameObject Generate () { return Generate (new GameObject (characterName)); }

	public GameObject Generate (GameObject root)
	{
		foreach (KeyValuePair<string, string> e in elements) {
			Transform part = root.transform.Find (e.Key);
			if (part == null) { part = new GameObject (e.Key).transform; part.parent = root.transform; }
			(part.GetComponent<Renderer> () ?? part.gameObject.AddComponent<Renderer> ()).sharedMaterial = new Material { name = e.Value };
		}
		return root;
	}
}
