/*
 * Serializable records for a tournament's settings and state and for one player's progress in it;
 * CreateFromJSON fills a TournamentData with Unity's JsonUtility, matching JSON keys to these
 * field names.
 */
using System;

namespace TorsaRo
{

    [Serializable]
    public class TournamentData
    {
        public int id;
        public DateTime EndTime;
        public int TournamentFee;
        public int StartHandNum;
        public int TopPrize;
        public bool isEnded;

        public static TournamentData CreateFromJSON (string jsonString)
        {
            return UnityEngine.JsonUtility.FromJson<TournamentData>(jsonString);
        }
    }

    [Serializable]
    public class TournamentDataParticipant
    {
        public int TurnsLeft;
        public int TourScore;
        public bool IsGameEnded = false;
        public int TourPrize;
    }
}
