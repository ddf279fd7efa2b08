/*
 * Declares the scene list used for loading and comparing scenes, and serializable structs that
 * describe a wheel's wedges and its animation as a sequence of steps.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;
using DoozyUI;

namespace QuadeRex
{
    /// <summary>
    /// Values act as build indexes: for example, UnlockUI passes Gameplay, which is 3, to
    /// LoadSceneAsync.
    /// </summary>
    public enum GameScenes
    {
        Preload,
        MainMenu,
        BigSpin,
        Gameplay,
    }

    [Serializable]
    public struct AnimationStep
    {
        public string type;
        public float speedInitial;
        public float speedFinal;
        public float speed;
        public int duration;
        public bool clockwise;
        public bool playWheelStopAudio;

        public string interpolationType; // What type of speed changes
        public string targetType;   // What we are targeting
        public float roationOffset;
        public float targetRotation;

    }

    [Serializable]
    public struct WheelConfig
    {
        public string animationType;
        public AnimationStep[] animation;
        public WedgeData[] wedges;
    }
}
