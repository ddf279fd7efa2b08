/*
 * HUD view of the nearest unmet unlock. UpdateView asks UnlockablesController for the unlock type
 * with the fewest remaining wins, then shows its sprite and the remaining count. It pulses the
 * image whenever that count changes. Start runs a first update and publishes UpdateView through a
 * static action, so other code can trigger a refresh.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using QuadeRex;

namespace QuadeRex
{
    public class UnlockableNextView : MonoBehaviour
    {

        #region Structs

        /// <summary>
        /// Inspector pairing of an unlock type with the sprite shown for it.
        /// </summary>
        [System.Serializable]
        public struct NextUnlockableViewObj {
            public UnlockablesController.UNLOCKTYPES UnlockableType;
            public Sprite UnlockableSprite;
        }

        #endregion


        #region Serializable Fields


        [SerializeField] protected Image NextUnlockables_Image;
        [SerializeField] protected TextMeshProUGUI NextUnlockables_Text;

        [SerializeField] protected List<NextUnlockableViewObj> NextUnlockablesViewObj;
        #endregion


        #region Main Interface
        private NextUnlockableViewObj _curretnUn;

        private UnlockablesController.UNLOCKTYPES _currentUnType;
        /// <summary>
        /// Both start at -1, so the first real count always differs and the image pulses on first
        /// display.
        /// </summary>
        private int _currentWinReqs, _lastWinReqs;

        public static System.Action UnlockableNextViewUpdateEvent;

        #endregion


        #region MonoBehaviours
        protected void Start() {
            _lastWinReqs = _currentWinReqs = -1;
            
            UpdateView();

            // Plain assignment, so only the last view to start receives the event.
            UnlockableNextViewUpdateEvent = UpdateView;
            
        }
        #endregion

        #region Protected Methods
        protected void UpdateView() {

            UnlockablesController.Instance.UnlockWidgetInfoReceive(
                out _currentUnType, 
                out _currentWinReqs);
            
            // NULL means no eligible unlock has wins left. The image is hidden and _lastWinReqs is
            // left unchanged.
            if(_currentUnType == UnlockablesController.UNLOCKTYPES.NULL) {
                
                NextUnlockables_Image.gameObject.SetActive(false);
                return;
                
            }
            
            // Find on a list of structs returns a default value when nothing matches, which leaves
            // the sprite null.
            _curretnUn = NextUnlockablesViewObj.Find( un => un.UnlockableType == _currentUnType);
            
            NextUnlockables_Image.sprite = _curretnUn.UnlockableSprite;
            NextUnlockables_Text.text = _currentWinReqs.ToScoringFormat();


            if(_currentWinReqs != _lastWinReqs) {
                // Scales to 1.2 and back over two yoyo loops. Each leg lasts 20 smoothed frame
                // times, about 0.33 s at 60 fps.
                NextUnlockables_Image.rectTransform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), Time.smoothDeltaTime * 20).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutBack);
            }

            _lastWinReqs = _currentWinReqs;
        }

        #endregion
    }
}
