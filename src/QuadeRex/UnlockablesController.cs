/*
 * Singleton that tracks which features unlock with total wins. Configure loads the unlock rules
 * from a remotely fetched JSON config, or from the bundled TextAsset if the fetch fails. Each rule
 * is matched to an Inspector UnlockableDataSetup by the enum name in its type field. After wins
 * change, CheckForUnlockEvents runs two passes over every setup. CheckUnlockEvent shows the
 * UnlockUI fanfare and marks newly met unlocks, then CheckForUpsell may open the social login
 * dialog for logged-out players. UnlockWidgetInfoReceive reports the nearest unmet deck or
 * big-spin unlock. Configure must load the rules before any check runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuadeRex;
using DG.Tweening;
using QuickEngine.Common;
using File = System.IO.File;
using UnityEngine.Events;

namespace QuadeRex
{

    public class UnlockablesController : GenericSingleton<UnlockablesController>
    {
        #region Serializable Fields
        [Header("Config Setup")]
        public TextAsset _unlockablesConfig;
        protected UnlockablesModel _unlockablesObj;
        /// <summary>
        /// Copy of the parsed rule array. Every setup's type needs an entry here whose type string
        /// equals the enum name.
        /// </summary>
        protected List<UnlockablesModel.UnlockablesDataModel> _unlockables;
        /// <summary>
        /// Found lazily by CheckForUnlockEvents. CheckUnlockEvent and CheckForUpsell both use it,
        /// so they are reached through that method.
        /// </summary>
        protected UnlockUI _unlockFanfare;
        /// <summary>
        /// Found lazily on the first upsell.
        /// </summary>
        protected SocialLoginUIDialog _upsellDialog;

        [Header("Data Setup")]
        [SerializeField] protected List<UnlockableDataSetup> UnlockableDataSetups;
        #endregion

        #region Main Interface
        #endregion

        #region Enums

        /// <summary>
        /// leftseat must stay 0, because CheckUnlockEvent tells the seats apart by that value. NULL
        /// (-1) marks "none" for UnlockWidgetInfoReceive and the next-unlock view. The member names
        /// must match the type strings in the config.
        /// </summary>
        public enum UNLOCKTYPES
        {
            leftseat = 0,
            rightseat = 1,
            deck_1deck = 2,
            deck_highroller = 3,
            bigspin = 4,
            deck_luckyladies = 5,
            NULL = -1
        }

        public enum UNLOCKACTIONTYPES
        {
            /// <summary>
            /// Names here are parsed from each rule's req string, and win is the only one.
            /// </summary>
            win
        }

        #endregion

        #region Structs

        [Serializable]
        public class UnlockableDataSetup {
            public UnlockablesController.UNLOCKTYPES UnlockableType;
            public UnlockableData UnlockableData;
        }

        #endregion

        #region MonoBehaviours
        public override void Awake()
        {
            base.Awake();

        }

        #endregion


        #region Protected Methods

        public void Configure(Action loadDoneCallback = null)
        {
            string config = string.Empty;

            // Either callback runs LoadConfig and then the optional done callback, so the caller
            // is notified in both cases.
            ConfigManager.Instance.GetConfig(_unlockablesConfig.name, ConfigManager.EXTENSION.JSON, (string c) =>
            {
                
                LoadConfig(c);
                
                if (loadDoneCallback != null)
                    loadDoneCallback();
                
            }, () =>
            {
                
                // Fallback used when the remote fetch fails: the bundled TextAsset's text.
                config = _unlockablesConfig.text;
                LoadConfig(config);
                
                if (loadDoneCallback != null)
                    loadDoneCallback();
                
            });

        }


        protected void LoadConfig(string config) {

            _unlockablesObj = new UnlockablesModel(config);
            // Builds a fresh list each time, so loading again replaces all rules.
            _unlockables = new List<UnlockablesModel.UnlockablesDataModel>(_unlockablesObj.unlockables);
        }


        /// <summary>
        /// Returns the wins still needed, reqcount minus TotalWins. For example, 10 required with 7
        /// wins gives 3; zero or less means the requirement is met. It also returns -1 when there
        /// is no setup or the unlock is already done. CheckUnlockEvent separates these meanings by
        /// testing isUnlocked afterwards, and UnlockWidgetInfoReceive ignores all non-positive
        /// values.
        /// </summary>
        public int CheckReqState(UnlockablesController.UNLOCKTYPES type)
        {
                
                UnlockableDataSetup _state = UnlockableDataSetups.Find( s => s.UnlockableType == type);

                if(_state == null) {
                    return -1;
                }
                
                if(_state.UnlockableData.isUnlocked) {
                    return -1;
                }

                // The rule is found by comparing its type string with the enum name. If no rule
                // matches, _unlockable is null and the next line throws.
                UnlockablesModel.UnlockablesDataModel _unlockable = _unlockables.Find( u => u.type == type.ToString());
                // Enum.Parse here is case-sensitive and throws for any string that does not name a
                // member.
                UnlockablesController.UNLOCKACTIONTYPES _req = (UNLOCKACTIONTYPES)Enum.Parse(typeof(UNLOCKACTIONTYPES), _unlockable.req);

                switch(_req) {
                    case UNLOCKACTIONTYPES.win:
                        return _unlockable.reqcount - PlayerManager.Instance.TotalWins;
                    default:
                        break;    
                }


                return -1;
        }


        /// <summary>
        /// Returns true only when this call fires the fanfare. That needs four things: the setup
        /// exists, the wins are met, the unlock was still locked, and the fanfare's Ready flag is
        /// false.
        /// </summary>
        public bool CheckUnlockEvent(UnlockablesController.UNLOCKTYPES type) {

            UnlockableDataSetup _state = UnlockableDataSetups.Find( s => s.UnlockableType == type);
                
                if(_state == null) {
                    return false;
                }

                UnlockableData _unlockData = _state.UnlockableData;
                
                int winRequirement = CheckReqState(type);

                if(winRequirement > 0) {
                    return false;
                }

                // CheckForUnlockEvents sets Ready to false before its loop.
                if(!_unlockData.isUnlocked && _unlockFanfare.Ready == false)
                {   
                    VeilManager.ShowVeilForced();
                    
                    // Passes -1 as the win count, so #amount in fanfare text prints -1 and #hands
                    // prints "hands".
                    _unlockFanfare.UpdateText(_unlockData.ReturnString(UnlockableData.string_type.fanfare, -1));

                    string type_string = string.Empty;

                    switch (type) {
                        case UnlockablesController.UNLOCKTYPES.deck_1deck:
                            _unlockFanfare.UpdateParams(1, type);
                            type_string = "SingleDeck";
                            break;
                        case UnlockablesController.UNLOCKTYPES.deck_highroller:
                            _unlockFanfare.UpdateParams(2, type);
                            type_string = "HighRoller";
                            break;
                        case UnlockablesController.UNLOCKTYPES.deck_luckyladies:
                            _unlockFanfare.UpdateParams(3, type);
                            type_string = "LuckyLadies";
                            break;
                        case UnlockablesController.UNLOCKTYPES.bigspin:
                            _unlockFanfare.UpdateParams(100, type);
                            type_string = "BigSpin";
                            break;
                        default:
                            // Reached by both seats and by any type not listed above. Only value 0
                            // (leftseat) gets the LeftSeat label.
                            type_string = ((int)type) == 0?"LeftSeat":"RightSeat";
                            _unlockFanfare.UpdateParams(-1, type);
                            break;
                    }

                    

                    _unlockFanfare.Show(0.5f);
                    // Marked unlocked after the fanfare is queued. ForceUpsell is set so the
                    // upsell pass that follows can offer login.
                    _unlockData.isUnlocked = true;
                    _unlockData.ForceUpsell = true;

                    AnalyticsController.instance.LogMenuEvent("Open Menu", "Unlock");
                    AnalyticsController.instance.LogAchievementEvent(type_string);
                    return true;
                }



            return false;
            
        }

        /// <summary>
        /// Assumes a setup exists for the type; otherwise Find returns null and the next line
        /// throws. GetUnlockState and SetUnlockState make the same assumption.
        /// </summary>
        public string GetString(UnlockablesController.UNLOCKTYPES type, UnlockableData.string_type string_type, int winsreq = -1) {

            UnlockableDataSetup _state = UnlockableDataSetups.Find( s => s.UnlockableType == type);
            UnlockableData _unlockData = _state.UnlockableData;
            return _unlockData.ReturnString(string_type, winsreq);

        }

        public bool GetUnlockState(UnlockablesController.UNLOCKTYPES type) {
            UnlockableDataSetup _state = UnlockableDataSetups.Find( s => s.UnlockableType == type);
            
            UnlockableData _unlockData = _state.UnlockableData;
            return _unlockData.isUnlocked;

        }


        /// <summary>
        /// Changes only the in-memory flag and leaves ForceUpsell as it is, so no fanfare or upsell
        /// follows.
        /// </summary>
        public void SetUnlockState(UnlockablesController.UNLOCKTYPES type, bool state) {

            UnlockableDataSetup _state = UnlockableDataSetups.Find( s => s.UnlockableType == type);
            UnlockableData _unlockData = _state.UnlockableData;

            _unlockData.isUnlocked = state;

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the last setup, in list order, that unlocked during this call, or NULL if none
        /// did.
        /// </summary>
        public UnlockablesController.UNLOCKTYPES CheckForUnlockEvents()
        {
            
            if (_unlockFanfare == null)
                _unlockFanfare = FindObjectOfType<UnlockUI>();
            UnlockablesController.UNLOCKTYPES unlockedType = UnlockablesController.UNLOCKTYPES.NULL;
            // Cleared before the loop so the first met unlock can fire its fanfare.
            _unlockFanfare.Ready = false;

            
            foreach (UnlockableDataSetup _state in UnlockableDataSetups) {
                if (CheckUnlockEvent(_state.UnlockableType)) {
                    unlockedType = _state.UnlockableType;
                }   
            }
            
            // The upsell pass runs after every unlock check, so types unlocked just now already
            // have ForceUpsell set.
            foreach (UnlockableDataSetup _state in UnlockableDataSetups) {
                CheckForUpsell(_state.UnlockableType);
            }

            return unlockedType;

        }

        /// <summary>
        /// Picks the deck or big-spin unlock with the fewest positive wins remaining. Ties keep the
        /// earlier setup because the comparison is strict. For example, highroller needing 5 and
        /// bigspin needing 3 yields bigspin with 3. If none qualifies, type stays NULL and winReq
        /// stays int.MaxValue.
        /// </summary>
        public void UnlockWidgetInfoReceive(out UnlockablesController.UNLOCKTYPES type, out int winReq) {
            
            int reqStat = int.MinValue;
            type = UNLOCKTYPES.NULL;
            winReq = int.MaxValue;

            foreach (UnlockableDataSetup _state in UnlockableDataSetups) {

                // Seats and NULL entries are never reported to the widget.
                if(_state.UnlockableType == UNLOCKTYPES.leftseat || _state.UnlockableType == UNLOCKTYPES.rightseat || _state.UnlockableType == UNLOCKTYPES.NULL)
                    continue;
                
                reqStat = CheckReqState(_state.UnlockableType);

                if ((reqStat>0) && (reqStat < winReq)) {
                    winReq = reqStat;
                    type = _state.UnlockableType;
                }
                    
   
            }

            

        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Offers login at most once per unlock. A setup qualifies once it is unlocked, has
        /// ForceUpsell set, and wins have reached upsellcount. A logged-out player then gets the
        /// dialog, and ForceUpsell is cleared whether or not the player was logged in. Below the
        /// threshold the flag stays set, so later checks try again.
        /// </summary>
        public void CheckForUpsell(UnlockablesController.UNLOCKTYPES type) {

            UnlockableDataSetup _state = UnlockableDataSetups.Find( s => s.UnlockableType == type);


            if(_state == null) {
                return;
            }

            UnlockableData _unlockData = _state.UnlockableData;

            if(_unlockData.isUnlocked && _unlockData.ForceUpsell && CheckUpsellReq(type)<=0) {

                if(PlayerManager.Instance.IsLoggedIn == false) {
                    // If the fanfare is Ready, the dialog waits for the fanfare's out animation to
                    // finish; otherwise it opens now.
                    if(_unlockFanfare.Ready){

                        _unlockFanfare.UIElement.OnOutAnimationsFinish.AddListener( delegate 
                        {
                            UpsellDialogDisplay(type);
                        });
                    }

                    else
                            UpsellDialogDisplay(type);
                } 

                _unlockData.ForceUpsell = false;   
            }
        }


        /// <summary>
        /// Same lookup as CheckReqState, but against upsellcount and without the setup or unlocked
        /// checks. For example, upsellcount 12 with 12 wins gives 0, which qualifies.
        /// </summary>
        protected int CheckUpsellReq(UnlockablesController.UNLOCKTYPES type) {

            UnlockablesModel.UnlockablesDataModel _unlockable = _unlockables.Find( u => u.type == type.ToString());
            UnlockablesController.UNLOCKACTIONTYPES _req = (UNLOCKACTIONTYPES)Enum.Parse(typeof(UNLOCKACTIONTYPES), _unlockable.req);
            
            switch(_req) {
                case UNLOCKACTIONTYPES.win:
                    return _unlockable.upsellcount - PlayerManager.Instance.TotalWins;
                default:
                    break;    
            }


            return -1;
        }


        protected void UpsellDialogDisplay(UnlockablesController.UNLOCKTYPES type) {
            
            if (_upsellDialog == null)
                _upsellDialog = FindObjectOfType<SocialLoginUIDialog>();
            VeilManager.ShowVeilForced();
            // Shown after a one-frame delay through BaseUI.Show.
            _upsellDialog.Show(Time.deltaTime);
            // Clears every listener on the fanfare's out-animation event, including any deferred
            // one added by CheckForUpsell, so it cannot open the dialog again.
            _unlockFanfare.UIElement.OnOutAnimationsFinish.RemoveAllListeners();
            
            String eventLabel = String.Empty;

            switch (type) {
                case UnlockablesController.UNLOCKTYPES.leftseat:
                    
                    break;
                case UnlockablesController.UNLOCKTYPES.rightseat:
                    
                    break;
                case UnlockablesController.UNLOCKTYPES.deck_1deck:
                    
                    break;
                case UnlockablesController.UNLOCKTYPES.deck_highroller:
                    
                    break;
                case UnlockablesController.UNLOCKTYPES.bigspin:
                    
                    break;
                case UnlockablesController.UNLOCKTYPES.deck_luckyladies:
                    break;
            }

            // Logged with the same labels as the unlock fanfare.
            AnalyticsController.instance.LogMenuEvent("Open Menu", "Unlock");
            
        }
        #endregion

    }
    
}
