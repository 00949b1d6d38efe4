// Stand-in for the NGUI 2.x UI kit: widgets and controls that keep their state, buttons that send
// their message when the host clicks them, a grid that lays out its children.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public virtual void MakePixelPerfect () { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int lineWidth, maxLineCount;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
}

public class UIAtlas : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public Color defaultColor = Color.white;
}

/// <summary>Sends functionName to target (or its own object) with itself as the argument, as a click does.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public bool includeChildren;

	public void OnClick ()
	{
		if (!enabled || string.IsNullOrEmpty (functionName)) return;
		GameObject to = target != null ? target : gameObject;
		if (includeChildren)
			foreach (Transform t in to.GetComponentsInChildren<Transform> ()) t.gameObject.SendMessage (functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else to.SendMessage (functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	void OnClick () { if (enabled) NGUITools.PlaySound (audioClip, volume); }
}

/// <summary>Toggles on a click and sends functionName with its state to eventReceiver.</summary>
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool isChecked;

	public void OnClick ()
	{
		isChecked = !isChecked;
		if (eventReceiver != null) eventReceiver.SendMessage (functionName, isChecked, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour
{
	float value = 1f;
	public int numberOfSteps;
	public float sliderValue { get { return value; } set { this.value = value < 0f ? 0f : value > 1f ? 1f : value; } }
}

public class UICamera : MonoBehaviour
{
	public bool allowMultiTouch = true;
}

public class UIAnchor : MonoBehaviour { }

/// <summary>Lays out its active children in cells, sorted by name when sorted is set.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement;
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public bool sorted, hideInactive = true;
	public bool repositionNow;

	void LateUpdate ()
	{
		if (repositionNow) { repositionNow = false; Reposition (); }
	}

	public void Reposition ()
	{
		var list = transform.Cast<Transform> ().Where (t => !hideInactive || t.gameObject.activeSelf).ToList ();
		if (sorted) list = list.OrderBy (t => t.name, System.StringComparer.Ordinal).ToList ();
		for (int i = 0; i < list.Count; i++) {
			int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
			list [i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3 (cellWidth * cell, -cellHeight * line, list [i].localPosition.z)
				: new Vector3 (cellWidth * line, -cellHeight * cell, list [i].localPosition.z);
		}
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
	public float alpha = 1f;
	public void Refresh () { }
}

public class UIDraggablePanel : MonoBehaviour
{
	public bool repositionClipping;
	public void ResetPosition () { transform.localPosition = Vector3.zero; }
}

public static class NGUITools
{
	public static AudioSource PlaySound (AudioClip clip) { return PlaySound (clip, 1f); }
	public static AudioSource PlaySound (AudioClip clip, float volume)
	{
		if (clip != null) AudioSource.oneShots.Add (clip);
		return null;
	}
}
