/*
 * Broadcasts the day-time ratio and shader powers to every parallax layer, and reads the current
 * powers back from the first layer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

    public class ParallaxBackground : MonoBehaviour
    {
        public List<ParallaxLayer> ParallaxLayers;

        public void OnChangeDayTimeRatio(float ratio, float colorPower, float lightPower)
        {
            foreach (var layer in ParallaxLayers)
            {
                layer.OnChangeDayTimeRatio(ratio,colorPower,lightPower);
            }
        }

        public float GetCurrentColorPower()
        {
            // FirstOrDefault returns null for an empty list, and GetColorPower then throws, so at
            // least one layer is required.
            return ParallaxLayers.FirstOrDefault().GetColorPower();
        }
        public float GetCurrentLightPower()
        {
            return ParallaxLayers.FirstOrDefault().GetLightPower();
        }
    }
