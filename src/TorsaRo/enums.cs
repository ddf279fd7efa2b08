/*
 * Card game value sets: table variants, round states, card ranks and suits, hand outcomes, chip
 * denominations and player inputs. All use implicit numbering from 0.
 */
using System;


namespace TorsaRo
{
    [Serializable]
    public enum BJ_VARIANT //this doubles as a build
    {
        DECK_6DECKS,
        DECK_1DECK,
        DECK_HIGHROLLER,
        DECK_LUCKYLADIES,
        NONE
    }

    public enum GameState
    {
        SHUFFLING,
        BETTING,
        WAITINGFORPLAYERFIRSTTURN,
        WAITINGFORPLAYERTURN,
        WAITINGFORDEALER
    };

    [Serializable]
    public enum Symbols
    {
        /// <summary>
        /// Count comes last so it equals the number of ranks: Sym_A is 0, Sym_K is 12 and Count is
        /// 13.
        /// </summary>
        Sym_A, Sym_2, Sym_3, Sym_4, Sym_5, Sym_6, Sym_7, Sym_8, Sym_9, Sym_10, Sym_J, Sym_Q, Sym_K, Count
    };

    [Serializable]
    public enum Suits
    {
        /// <summary>
        /// Count is 4, one past Spade at 3.
        /// </summary>
        Club, Diamond, Heart, Spade, Count
    };

    public enum HandResult
    {
        None,
        Push,
        Win,
        Lose,
        Bust,
        Insured,
        Blackjack
    }

    [Serializable]
    public enum ChipValues
    {
        Chip50,
        Chip250,
        Chip500,
        Chip1k,
        Chip5k,
        Chip10k,
        Chip50k,
        Chip100k,
        Chip500k,
        Chip1m,
    };

    [Serializable]
    public enum BJ_INPUT
    {
        DEAL,
        HIT,
        STAND,
        SPLIT,
        DOUBLE,
        BET_1,
        BET_2,
        BET_3,
        BET_4,
        BET_5,
        ACCEPT_INSURANCE,
        REJECT_INSURANCE,
        CLEAR,
        ALL_IN,
        SELECT_HAND_1,
        SELECT_HAND_2,
        SELECT_HAND_3,
    }

    /// <summary>
    /// Shares its three names and their values, 0 to 2, with the first three members of BJ_VARIANT.
    /// </summary>
    public enum DECKVARIANT //this doubles as a build
    {
        DECK_6DECKS,
        DECK_1DECK,
        DECK_HIGHROLLER,
    }
}
