/*
 * Both Unity callbacks are empty, so this component does nothing.
 */
using UnityEngine;

public class ParallaxCamera : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
