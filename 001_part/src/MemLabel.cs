using UnityEngine;

public class MemLabel : MonoBehaviour {

	UILabel label;

	float lastDeltaTime;

	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		lastDeltaTime = Time.deltaTime;
		// Integer division truncates heap bytes to whole MB; systemMemorySize is already in MB.
		label.text = "[" + (1/ lastDeltaTime).ToString("0.0") + "fps]   " + Profiler.usedHeapSize / 1048576 + " / "  + SystemInfo.systemMemorySize + " MB";
	}
}
