/*
 * Slides an object between stored local positions, for example to move a highlight under the
 * selected button.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MovingImage_Image : MonoBehaviour
{
	public List<Vector3> PositionsXList;
	public float Speed = 2.0f;

	public void UpdatePosition(int newPositionIndex)
	{
		// The index is 1-based: 1 gives PositionsXList[0]. StopAllCoroutines cancels any earlier
		// slide, so only one slide runs.
		Vector3 position = PositionsXList[newPositionIndex-1];
		StopAllCoroutines();
		StartCoroutine(UpdatePositionCoroutine(position));
	}

	public IEnumerator UpdatePositionCoroutine(Vector3 newPosition)
	{
		float t = 0;
		Vector3 oldPosition = transform.localPosition;
		while (transform.localPosition != newPosition)
		{
			// Vector3.Lerp clamps t to 1, so the slide ends exactly on the target. At Speed 2 it
			// takes about half a second.
			t += Speed * Time.deltaTime;
			transform.localPosition = Vector3.Lerp(oldPosition, newPosition, t);
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Editor context-menu action that stores the object's current local position as the next slot.
	/// </summary>
	[ContextMenu("AddNewPosition")]
	public void AddNewPosition()
	{
		PositionsXList.Add(transform.localPosition);
	}
}
