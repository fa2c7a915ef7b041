/*
 * Each frame, pulses the Image material's alpha along a sine wave and spins the object about its z
 * axis.
 */
using UnityEngine;

public class SunRays : MonoBehaviour
{
    public float _flashSpeed = 2f;
    public float _rotateSpeed = 20f;
    public float _alfaChange = 0.3f;
    public float _dislocation;
    public float _minAlfa;

    private Material _material;
    private Color _color;
    // Use this for initialization
    private void Start()
    {
        _material = gameObject.GetComponent<UnityEngine.UI.Image>().material;
        _color = _material.color;
    }

    // Update is called once per frame
    void Update () {
        // Alpha stays between _minAlfa and _minAlfa + _alfaChange; for example, 0 and 0.3 give a
        // range of 0 to 0.3. _dislocation shifts the phase in units of π.
        _color.a = _minAlfa + _alfaChange * Mathf.Abs(Mathf.Sin(_dislocation * Mathf.PI + Time.time * _flashSpeed));
        _material.color = _color;

        // Scaling by deltaTime makes _rotateSpeed degrees per second, whatever the frame rate.
        gameObject.transform.Rotate(0,0,Time.deltaTime * _rotateSpeed);
    }
}
