/*
 * Base behaviour for a bet spot. On Awake it instantiates up to three optional prefabs as
 * children: a debug circle placed first among the children, a sprite container, and a text display
 * whose TextMeshProUGUI is cached. The total bet starts at zero. ResetBet sets the total back to
 * zero and hides the container and the text.
 */
using TMPro;
using UnityEngine;
using QuadeRex;

namespace TorsaRo
{
    public class BetArea : MonoBehaviour
    {
        [SerializeField] protected GameObject SpriteDebugCircleRef;
        [SerializeField] protected GameObject SpriteContainerRef;
        [SerializeField] protected GameObject TextDisplayRef;

        protected Transform myTransform;
        protected GameObject spriteContainer;
        protected TextMeshProUGUI textDisplay;

        protected int totalBet;


        public int TotalBet => totalBet;

        protected virtual void Awake()
        {
            myTransform = transform;

            if (SpriteDebugCircleRef)
            {
                // Passing false for worldPositionStays gives the copy local placement under this
                // transform. Renaming it drops Unity's "(Clone)" suffix.
                GameObject go = Instantiate(SpriteDebugCircleRef, myTransform, false);
                go.name = SpriteDebugCircleRef.name;
                go.transform.SetAsFirstSibling();
            }

            if (SpriteContainerRef)
            {
                spriteContainer = Instantiate(SpriteContainerRef, myTransform, false);
                spriteContainer.name = SpriteContainerRef.name;

            }

            if (TextDisplayRef)
            {
                GameObject go = Instantiate(TextDisplayRef, myTransform, false);
                go.name = TextDisplayRef.name;
                textDisplay = go.GetComponent<TextMeshProUGUI>();
            }

            totalBet = 0;
        }

        public virtual void ResetBet()
        {
            totalBet = 0;
            // This expects the container and text prefabs to have been assigned, because it uses
            // the cached objects without null checks.
            spriteContainer.SetActive(false);
            textDisplay.gameObject.SetActive(false);
        }
    }
}
