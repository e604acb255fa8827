// Stand-in for the Skidmarks script of Unity's car tutorial assets: keeps the marks in a ring buffer.
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
	public class MarkSection
	{
		public Vector3 pos;
		public Vector3 normal;
		public float intensity;
		public int lastIndex;
	}

	public int maxMarks = 1024;
	public MarkSection[] skidmarks;
	public int numMarks;

	// Adds a mark section joined to lastIndex (-1 starts a new trail) and answers its index.
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		if (skidmarks == null) skidmarks = new MarkSection[maxMarks];
		int index = numMarks % maxMarks;
		MarkSection mark = new MarkSection();
		mark.pos = pos;
		mark.normal = normal;
		mark.intensity = Mathf.Clamp01(intensity);
		mark.lastIndex = lastIndex;
		skidmarks[index] = mark;
		numMarks++;
		return index;
	}
}
