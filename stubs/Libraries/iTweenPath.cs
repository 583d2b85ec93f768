// Stand-in for iTweenPath (the tween library cannot be had here): a named list of points in the scene
// that iTween.MoveTo follows.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	/// <summary>The points of the active path of that name, or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath path in Object.FindObjectsOfType(typeof(iTweenPath))) {
			if (path.pathName == requestedName) return path.nodes.ToArray();
		}
		Debug.LogError("iTweenPath: no path named " + requestedName);
		return null;
	}
}
