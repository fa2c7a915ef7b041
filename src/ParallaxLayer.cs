/*
 * Gives its Image a private copy of the material in Awake, so per-layer _Light and _ColorPower
 * values do not change other images that use the same material. The layer also shifts horizontally
 * by ratio times ParallaxFactor.
 */
using UnityEngine;
using UnityEngine.UI;

    public class ParallaxLayer : MonoBehaviour
    {
        public float ParallaxFactor;

        private Image _layerImage;
        private Material spriteMaterial;

        public void Awake()
        {
            _layerImage = GetComponent<Image>();
            spriteMaterial = Instantiate(_layerImage.material);
            _layerImage.material = spriteMaterial;
        }

        public void MoveLayer(float delta)
        {
            var newPos = transform.localPosition;
            // Sets x outright instead of adding to it. For example, ratio 0.5 with factor 100 puts
            // the layer at x = 50, whatever its previous position.
            newPos.x = delta * ParallaxFactor;
            transform.localPosition = newPos;
        }

        public void OnChangeDayTimeRatio(float ratio, float colorPower, float lightPower)
        {
            spriteMaterial.SetFloat("_Light", lightPower);
            spriteMaterial.SetFloat("_ColorPower", colorPower);
            MoveLayer(ratio);
        }

        public float GetColorPower()
        {
            return (spriteMaterial.GetFloat("_ColorPower"));
        }
        public float GetLightPower()
        {
            return (spriteMaterial.GetFloat("_Light"));
        }
    }
