using System.Linq;
using UnityEngine;
using idol.entity;

/// <summary>
/// Holds the icon atlases (by the idol's atlasNo) and the item atlas, and names the frame and
/// element sprites of each element.
/// </summary>
public class AtlasManager : MonoBehaviour {
	public UIAtlas[] atlasList;
	public UIAtlas itemAtlas;

	private static readonly string[] elementNames = { "power", "cool", "pure", "star", "mysterious", "lovely" };

	public UIAtlas setAtlas (int atlasNo)
	{
		return atlasList [atlasNo];
	}

	public UIAtlas setItemAtlas (int itemId)
	{
		return itemAtlas;
	}

	private string elementName (string elementLabel)
	{
		return elementNames [Idol.elementConstDictionary.First (e => e.Value == elementLabel).Key];
	}

	public string serElementFrameName (string elementLabel)
	{
		return "frame_" + elementName (elementLabel);
	}

	public string serElementIconName (string elementLabel)
	{
		return "element_" + elementName (elementLabel);
	}
}
