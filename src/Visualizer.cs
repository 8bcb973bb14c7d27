/*
 * Draws a colored gizmo sphere of the given size at each listed segment's position in the editor.
 */
using UnityEngine;

[System.Serializable]
public class VisualElement
{
	public Transform segment;
	public Color color = Color.green;
	public float size = 0.3f;
}

public class Visualizer : MonoBehaviour
{
	public VisualElement[] visualElements;
	
	private void OnDrawGizmos()
	{
		foreach (VisualElement ve in visualElements)
		{
		Gizmos.color = ve.color;
		Gizmos.DrawSphere (ve.segment.position, ve.size);
		}
	}
}
