/*
 * Holds an unlockable's unlock flags and three sets of word tokens, and builds display text from
 * them. ReturnString picks the token array for the requested kind and joins it with spaces. Along
 * the way it replaces placeholder tokens with the win count, the right plural of "hand", or
 * formatted game constants. Finally it turns literal backslash-n pairs into line breaks.
 */
using System;
using System.Text;
using UnityEngine;
using QuadeRex;

namespace QuadeRex {
	public class UnlockableData : MonoBehaviour {

		public enum string_type {
			winrequirements,
			unlocked,
			fanfare
		}

		[HideInInspector]
		public bool isUnlocked;

		[HideInInspector]
		public bool ForceUpsell = false;

		public string[] winReqTexts;
		public string[] unlockedTexts;
        public string[] fanfareTexts;

		public string ReturnString(UnlockableData.string_type type, int winsReq) {

            StringBuilder _stb = new StringBuilder();

            String[] _stringarr = null;
            
            switch(type) {
                case string_type.winrequirements:
                    _stringarr = winReqTexts;
                    break;
                case string_type.unlocked:
                    _stringarr = unlockedTexts;
                    break;
                case string_type.fanfare:
                    _stringarr = fanfareTexts;
                    break;
            }

            // Each array element is one whole token, and a placeholder matches only when an
            // element equals it exactly.
            foreach (string entry in _stringarr)
            {
                
                switch(entry) {
                    case "#amount":
                        _stb.Append(winsReq.ToString());
                        break;
                    case "#hands":
                        // Singular only for exactly 1: winsReq 1 gives "hand", while 0, 3 or -1
                        // give "hands".
                        _stb.Append(winsReq == 1?"hand":"hands");
                        break;
                    case "#BigSpinCost":
                        _stb.Append(GameConstants.BigSpinCost.ToScoringFormatNoK());
                        break;
                    case "#singleDeckMinBet":
                        _stb.Append(GameConstants.SingleDeckMinBet.ToScoringFormatNoK());
                        break;
                    case "#highrollerMinBet":
                        _stb.Append(GameConstants.HighRollerDeckMinBet.ToScoringFormatNoK());
                        break;
                    case "#luckyladyMinBet":
                        _stb.Append(GameConstants.LuckyLadyDeckMinBet.ToScoringFormatNoK());
                        break;
                    // Emits nothing, but the token still gets its trailing space, which leaves a
                    // double space.
                    case "#6decksMinBet":
                        break;
                        
                    default:
                        _stb.Append(entry);
                        break;
                }

                // Every token, the last included, is followed by a space. For example, ["Win",
                // "#amount", "#hands"] with winsReq 3 gives "Win 3 hands ".
                _stb.Append(" ");
            }

            // Replaces the two-character sequence backslash-n, as typed in the Inspector, with a
            // real newline.
            return _stb.ToString().Replace("\\n", "\n");
		}
		
		
		
	}
}
