// Table-only helpers for GameplayScene: prefab templates that the table's scripts clone.
using System.Collections.Generic;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Helpers on top of Kit for the table: each factory makes a prefab with Kit.Prefab and adds
    /// the components the table's scripts expect, returning either the prefab or its script for the
    /// caller to wire.
    /// </summary>
    public static class TableKit
    {
        /// <summary>
        /// Sets localPosition with z forced to 0 and returns the same transform for chaining;
        /// rect.At(100, -50) places it at (100, -50, 0).
        /// </summary>
        public static RectTransform At(this RectTransform t, float x, float y)
        {
            t.localPosition = new Vector3(x, y, 0f);
            return t;
        }

        // A fanfare banner: a hidden UIElement showing one line.
        public static GameObject Banner(string name, string text)
        {
            // Fanfares use the "Fanfares" category and take the prefab's name as their element
            // name.
            var prefab = Kit.Prefab(name);
            var element = prefab.AddComponent<UIElement>();
            element.elementCategory = "Fanfares";
            element.elementName = name;
            element.startHidden = true;
            Kit.Label("Text", prefab.transform, text);
            return prefab;
        }

        public static GameObject ImagePrefab(string name, string sprite = null)
        {
            var prefab = Kit.Prefab(name);
            // With no sprite given, the sprite is looked up by the prefab's name:
            // ImagePrefab("Chip") loads the sprite "Chip".
            prefab.AddComponent<Image>().sprite = Kit.Sprite(sprite ?? name);
            return prefab;
        }

        public static GameObject LabelPrefab(string name, string text)
        {
            var prefab = Kit.Prefab(name);
            prefab.AddComponent<TextMeshProUGUI>().text = text;
            return prefab;
        }

        // A prefab button with its script T; its click is bound by the caller as a persistent call.
        public static T ButtonPrefab<T>(string name, string label) where T : MonoBehaviour
        {
            // The sprite is always looked up by the prefab's name. T is added last and returned,
            // so the caller reaches the prefab through its gameObject.
            var prefab = Kit.Prefab(name);
            prefab.AddComponent<Image>().sprite = Kit.Sprite(name);
            prefab.AddComponent<Button>();
            prefab.AddComponent<UIButton>();
            Kit.Label("Label", prefab.transform, label);
            return prefab.AddComponent<T>();
        }

        /// <summary>
        /// Returns one Kit.Sprite per name, in the same order.
        /// </summary>
        public static Sprite[] Sprites(IEnumerable<string> names)
        {
            var list = new List<Sprite>();
            foreach (var n in names)
                list.Add(Kit.Sprite(n));
            return list.ToArray();
        }
    }
}
