/*
 * On Awake, replaces the assigned image's material with a private copy and destroys that copy when
 * this component is destroyed. Material exposes the copy so callers can tint only this image.
 */
using UnityEngine;
using UnityEngine.UI;

    [RequireComponent(typeof(Image))]
    public class UIImageFilter : MonoBehaviour
    {
        [SerializeField] private Image _filterImage;

        private Material _filterMaterial;

        public Material Material
        {
            get { return _filterMaterial; }
        }

        private void Awake()
        {
            // Material returns null until Awake has run.
            _filterMaterial = Instantiate(_filterImage.material);
            _filterImage.material = _filterMaterial;
        }

        private void OnDestroy()
        {
            Destroy(_filterMaterial);
        }

        public Image FilterImage
        {
            get { return _filterImage; }
        }

        public void SetNewColor()
        {
        }
    }
