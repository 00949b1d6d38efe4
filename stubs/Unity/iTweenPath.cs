// Stand-in for iTween's path editor component (iTweenPath): named paths of nodes.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath> ();
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3> ();
}
