/*
 * Loads a character model from an asset bundle at startup and drives a CharacterGenerator from
 * preset configuration strings. A config is handed to GenerateCharacter, which creates the
 * generator and clears usingLatestConfig. Update then polls the generator each frame. Until
 * ConfigReady it reports download progress through the download object. After that it either
 * builds a fresh character or reapplies changes to the existing one. usingLatestConfig is the
 * shared pending-work flag: false means a config or material change still has to be applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddCharacter : MonoBehaviour
{
	public CharacterGenerator generator;
	public GameObject character;
	bool isEnd = false;
	/// <summary>
	/// Cleared by every request and set back to true only by Update once a character has been
	/// generated.
	/// </summary>
	public bool usingLatestConfig = true;
	public GameObject download;
	/// <summary>
	/// Chooses the Update path: true destroys and rebuilds the character, false updates the
	/// existing one in place.
	/// </summary>
	public bool newCharacterRequested = true;

	void Start ()
	{
		// Asks the manager for version 0 of the bundle first; a download only starts when that
		// lookup returns no bundle.
		var bundle = AssetBundleManager.getAssetBundle (DataManager.AssetbundleBaseURL + "miku.assetbundle", 0);
		if (!bundle) {
			StartCoroutine (DownloadAB (DataManager.AssetbundleBaseURL + "miku.assetbundle", 0, bundle));
		}
		Debug.Log ("URL:" + DataManager.AssetbundleBaseURL + "miku.assetbundle");


	}

	IEnumerator DownloadAB (string url, int version, AssetBundle bundle)
	{
		yield return StartCoroutine (AssetBundleManager.downloadAssetBundle (url, version));

		// Fetched again only after the download coroutine has finished, so the asset is
		// instantiated from the downloaded bundle.
		bundle = AssetBundleManager.getAssetBundle (url, version);
		var model = (GameObject)Object.Instantiate (bundle.mainAsset);
		model.transform.parent = GameObject.Find ("CharaCamera").transform;
		model.transform.localPosition = new Vector3 (0, 0, 50);

	}
	
	void changeMale() {
		newCharacterRequested = true;
		string config = "charaname";
		// The config is a leading name followed by alternating element and asset tokens, all
		// joined by '|'.
		config += "|face|charaname_model-head|hair|charaname_model-head2|hand|charaname_model-hand|body|charaname_model-body2|hips|charaname_model-hip|leg1|charaname_model-leg1|leg2|charaname_model-leg2";
		config += "|face_mat|charaname_face_1|hair_mat|charaname_hair_1|hand_mat|charaname_body_1|body_mat|charaname_body_1|hips_mat|charaname_body_1|leg1_mat|charaname_body_1|leg2_mat|charaname_body_1";
		Debug.Log ("config:" + config);
		GenerateCharacter (config);
	}
	
	void changeFemale() {
		newCharacterRequested = true;
		string config = "female";
		config += "|face|female_face-1|hair|female_hair-1|eyes|female_eyes|pants|female_pants-1|shoes|female_shoes-1|top|female_top-1";
		Debug.Log ("config:" + config);
		GenerateCharacter (config);
	}
	
	public void GenerateCharacter(string config) {
		// A new config is accepted only when no earlier request is pending; while
		// usingLatestConfig is false the call does nothing.
		if (usingLatestConfig == true) {
			usingLatestConfig = false;
			generator = CharacterGenerator.CreateWithConfig (config);
		}
	}
	
	void Update() {
		// We need to check whether or not CharacterGenerator is ready to build the character, before we can generate it.
		if (generator != null) {
			if (!usingLatestConfig) {
				if (generator.ConfigReady) {
					// Character generator has finished building it's configuration file, and can now start to produce characters
					download.SendMessage("textClear");
					if (newCharacterRequested == true) {
						Debug.Log ("new character");
						// We can get rid of the old model before creating the new one.
						Destroy (character);
						
						// Generate the character
						character = generator.Generate ();
						newCharacterRequested = false;
						usingLatestConfig = true;
					} else {
						Debug.Log ("change character");
						// Passing the existing character makes the generator apply the changes to
						// it instead of building a new object.
						character = generator.Generate(character);
						usingLatestConfig = true;
					}
				}
				else{
					// Progress is shown as a truncated percentage: 0.437 becomes 43.7, floored to
					// 43, giving "Download:43%".
					string val = "Download:" + System.Math.Floor(generator.CurrentConfigProgress * 100).ToString() + "%";
						
					download.SendMessage("setProgress",val);
				}
			}
		}
	}
	
	// Extra functions
	void face1() {
		// Clearing the flag makes the next Update apply this material change, through the path
		// chosen by newCharacterRequested.
		usingLatestConfig = false;
		generator.ChangeMaterialElement("face_mat", "charaname_face_1");
	}
	
	void face2() {
		usingLatestConfig = false;
		generator.ChangeMaterialElement("face_mat", "charaname_face_2");
	}
	
	void face3() {
		usingLatestConfig = false;
		generator.ChangeMaterialElement("face_mat", "charaname_face_3");
	}
	
	void pushEnter4() {
		changeFemale();
	}
}

/// <summary>
/// ScriptableObject wrappers that hold a list of CharacterElement values, and below an array of
/// strings, in a ScriptableObject instance.
/// </summary>
public class CharacterElementHolder : ScriptableObject
{
	public List<CharacterElement> content;
}

public class StringHolder : ScriptableObject {
	public string[] content;
}
