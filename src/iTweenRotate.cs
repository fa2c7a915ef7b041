/*
 * Rotate adds Rotation to the object's current rotation over Duration seconds through iTween.
 */
using UnityEngine;

public class iTweenRotate : MonoBehaviour {
    public Vector3 Rotation;
    public float Duration;
	public void Rotate () {
        iTween.RotateAdd(gameObject, Rotation, Duration);
	}
}
