/*
 * Each time this component is enabled, shows only the one child object that matches the current
 * blackjack variant.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using QuadeRex;

namespace TorsaRo
{
    [RequireComponent(typeof(Image))]
    public class ImageChangeByVariant : MonoBehaviour
    {

        [SerializeField] GameObject[] variantSprites;
        private BlackjackGameplay m_gameTypeManager;

        Image _sprite;
        protected Image sprite
        {
            get
            {
                if (_sprite == null)
                {
                    _sprite = GetComponent<Image>();
                }
                return _sprite;
            }
        }
        // Use this for initialization
        void OnEnable()
        {
            // Hides every variant object first, so only one is visible after re-enabling.
            foreach (GameObject obj in variantSprites)
            {
                obj.gameObject.SetActive(false); ;
            }
            StartCoroutine(Init());
        }

        IEnumerator Init()
        {
            m_gameTypeManager = GenericSingleton<BlackjackGameplay>.Instance;
            // The variant is read only after waiting for the end of the frame.
            yield return new WaitForEndOfFrame();
            UpdateImage(m_gameTypeManager.GetCurrVariant().variant);
            yield break;
        }

        void UpdateImage(BJ_VARIANT var)
        {
            // variantSprites must be ordered by BJ_VARIANT with an entry for each variant in use.
            variantSprites[(int)var].SetActive(true);
        }
    }
}
