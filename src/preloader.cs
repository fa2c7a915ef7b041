using UnityEngine;

public class Preloader : MonoBehaviour {
}
