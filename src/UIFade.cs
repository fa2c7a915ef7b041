/*
 * Holds an inspector-assigned colour gradient and sprite renderer, with no behaviour of its own.
 */
using UnityEngine;

public class UIFade : MonoBehaviour {

	public Gradient ColorGradient;
	public SpriteRenderer Sprite;

}
