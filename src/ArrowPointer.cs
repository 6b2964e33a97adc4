using UnityEngine;

/// <summary>
/// Points the arrow at the current one of its points, in order.
/// </summary>
public class ArrowPointer : MonoBehaviour
{
	public Transform[] points;
	public int count;

	void Update ()
	{
		if (count < points.Length) {
			transform.LookAt (points [count]);
		}
	}

	// Moves on to the next point.
	public void updateCount ()
	{
		count++;
	}
}
