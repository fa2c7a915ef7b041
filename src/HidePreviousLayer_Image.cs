/*
 * Fades an overlay image in or out and lets it catch pointer raycasts only while it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HidePreviousLayer_Image : MonoBehaviour {
    public Image HideImage;
    public float ShowAlphaValue;

    public void SwitchImage(bool switchParam)
    {
        float alphaValue = switchParam ? ShowAlphaValue : 0f;
        // Raycast blocking switches at once, before the fade finishes.
        HideImage.raycastTarget = switchParam;
        // Stopping earlier fades keeps two coroutines from pulling the alpha in opposite
        // directions.
        StopAllCoroutines();
        StartCoroutine(FadeImage(alphaValue));
    }

    public IEnumerator FadeImage(float alphaValue)
    {
        Color startColor = HideImage.color;
        float t = 0f;

        // t grows by deltaTime from a fixed start colour, so a fade takes about one second. From
        // alpha 0 toward 0.8, the alpha is 0.4 at t=0.5. The loop ends within 0.01 of the target.
        while (Mathf.Abs(HideImage.color.a - alphaValue) > 0.01f)
        {
            t += Time.deltaTime;
            HideImage.color = Color.Lerp(startColor,
                    new Color(
                        HideImage.color.r,
                        HideImage.color.g,
                        HideImage.color.b,
                        alphaValue),
                    t);
            yield return new WaitForEndOfFrame();
        }
    }
}
