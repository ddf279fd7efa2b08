// Stand-in for DoozyUI's navigation and UIManager: UINavigation shows and hides every active
// UIElement with a pointer's category and name (hidden elements stay active, so they are found);
// UIManager holds the Soundy master volume and records the UI sounds played while it is above 0.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DoozyUI
{
    [Serializable]
    public class NavigationPointer
    {
        public string category;
        public string name;

        NavigationPointer() { }
        public NavigationPointer(string category, string name)
        {
            this.category = category;
            this.name = name;
        }
    }

    [Serializable]
    public class NavigationPointerData
    {
        public List<NavigationPointer> show;
        public List<NavigationPointer> hide;
    }

    public static class UINavigation
    {
        public static void Show(List<NavigationPointer> list, bool instantAction = false)
        {
            foreach (UIElement e in Find(list)) e.Show(instantAction);
        }

        /// <summary>shouldDisable is accepted as DoozyUI takes it; a hidden element stays enabled here.</summary>
        public static void Hide(List<NavigationPointer> list, bool instantAction = false, bool shouldDisable = true)
        {
            foreach (UIElement e in Find(list)) e.Hide(instantAction);
        }

        static List<UIElement> Find(List<NavigationPointer> list)
        {
            var found = new List<UIElement>();
            if (list == null || list.Count == 0) return found;
            foreach (UIElement e in UnityEngine.Object.FindObjectsOfType<UIElement>())
                if (list.Exists(p => p.category == e.elementCategory && p.name == e.elementName)) found.Add(e);
            return found;
        }
    }

    public class UIManager : MonoBehaviour
    {
        public static class Soundy
        {
            public static float masterVolume = 1f;
            static Soundy() { EngineLoop.Reset += () => { masterVolume = 1f; Played.Clear(); }; }
        }

        /// <summary>The one-shot sounds heard, in order; the player shows and empties it.</summary>
        public static readonly List<string> Played = new List<string>();

        public static void PlaySound(string soundName)
        {
            if (Soundy.masterVolume > 0f && !string.IsNullOrEmpty(soundName)) Played.Add(soundName);
        }
        public static void PlaySound(AudioClip sound) => PlaySound(sound != null ? sound.name : null);
    }
}
