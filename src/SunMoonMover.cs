/*
 * Declares a component that has no fields and no per-frame behaviour.
 */
using UnityEngine;

public class SunMoonMover : MonoBehaviour
{
}
