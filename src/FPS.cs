/*
 * Frame-rate display component: its UI Text is cleared to empty on Start, and the update interval
 * is set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{

    public float updateInterval = 0.5f;
    public Text UIText;

    private string tmp_txt;

    private float accum;
    private int frames;
    private float timeleft;

    // Use this for initialization
    void Start()
    {

        UIText.text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
