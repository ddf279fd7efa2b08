// Helpers for the scene builders in src/Scenes: what a Unity scene file holds, made in code.
using System.Collections.Generic;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Static factories that build scene objects in code; most of them create the object through Go
    /// or Ui, add one or more components and return the component so callers can chain or keep a
    /// reference.
    /// </summary>
    public static class Kit
    {
        /// <summary>
        /// With a null parent the object stays at the scene root; SetParent is called with false so
        /// the new object's local position, rotation and scale are kept as they are, not changed to
        /// hold its old world placement.
        /// </summary>
        public static GameObject Go(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }

        // A GameObject with one component, the common case in builders.
        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Go(name, parent).AddComponent<T>();
        }

        /// <summary>
        /// Returns the new object's transform cast to RectTransform; the cast throws if that
        /// transform is not a RectTransform, so every UI factory below that starts here shares this
        /// precondition.
        /// </summary>
        public static RectTransform Ui(string name, Transform parent = null)
        {
            return (RectTransform)Go(name, parent).transform;
        }

        /// <summary>
        /// Unlike Go, the parent has no default here; the text defaults to empty, so a label built
        /// without text shows nothing until code fills it.
        /// </summary>
        public static TextMeshProUGUI Label(string name, Transform parent, string text = "")
        {
            var label = Ui(name, parent).gameObject.AddComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        public static Image Image(string name, Transform parent, string sprite = null)
        {
            var image = Ui(name, parent).gameObject.AddComponent<Image>();
            // The sprite name falls back to the object name, so Image("Scrollbar", t) asks for a
            // sprite called "Scrollbar", while callers that pass a name, such as "Lobby
            // background", choose their own.
            image.sprite = Sprite(sprite ?? name);
            return image;
        }

        public static Texture2D Texture(string name)
        {
            // A 1x1 texture whose only content of note is its name.
            return new Texture2D(1, 1) { name = name };
        }

        public static Sprite Sprite(string name)
        {
            return new Sprite(name);
        }

        // A bundled config (src/Resources), as a TextAsset named after its file.
        public static TextAsset Text(string name)
        {
            // Resources.Load returns null when no TextAsset of that name is bundled, so callers
            // get null rather than an exception.
            return Resources.Load<TextAsset>(name);
        }

        public static AudioClip Audio(string name)
        {
            return new AudioClip(name);
        }

        public static AnimationClip Clip(string name, float length)
        {
            return new AnimationClip { name = name, length = length };
        }

        // Button with Image, optional DoozyUI UIButton and a label child "Label".
        public static Button Button(string name, Transform parent, string label = null, bool doozy = true, string sprite = null)
        {
            var go = Image(name, parent, sprite ?? name).gameObject;
            var button = go.AddComponent<Button>();
            // The DoozyUI UIButton sits on the same object as the Unity Button, which lets the
            // UIButton factory below find it with GetComponent.
            if (doozy)
                go.AddComponent<UIButton>();
            if (label != null)
                Label("Label", go.transform, label);
            return button;
        }

        public static UIButton UIButton(string name, Transform parent, string label = null, string sprite = null)
        {
            // Passes doozy as true, because with false GetComponent would find no UIButton and
            // this method would return null.
            return Button(name, parent, label, true, sprite).GetComponent<UIButton>();
        }

        // The elements a DoozyUI button hides on click, as set in its inspector.
        public static UIButton Hides(this UIButton button, string category, params string[] names)
        {
            var data = button.navigationPointerData;
            // Creates the hide list only if it is null, then appends one NavigationPointer per
            // name, all under the same category; duplicate names are added again, and an empty
            // names array adds nothing.
            data.hide = data.hide ?? new List<NavigationPointer>();
            foreach (string n in names)
                data.hide.Add(new NavigationPointer(category, n));
            // Returns the same button so several Hides calls can be chained.
            return button;
        }

        public static Toggle Toggle(string name, Transform parent, bool isOn = true, bool doozy = true)
        {
            // The toggle's sprite is the one named after the toggle, since no sprite name is
            // passed on.
            var go = Image(name, parent).gameObject;
            var toggle = go.AddComponent<Toggle>();
            toggle.isOn = isOn;
            if (doozy)
                go.AddComponent<UIToggle>();
            return toggle;
        }

        public static InputField Input(string name, Transform parent)
        {
            return Image(name, parent).gameObject.AddComponent<InputField>();
        }

        public static UIElement Element(string name, Transform parent, string category, string elementName, bool startHidden = true)
        {
            var element = Ui(name, parent).gameObject.AddComponent<UIElement>();
            element.elementCategory = category;
            element.elementName = elementName;
            // startHidden defaults to true, so elements made here start hidden unless the caller
            // passes false.
            element.startHidden = startHidden;
            return element;
        }

        public static GameObject Prefab(string name)
        {
            return UnityEngine.Prefab.New(name);
        }
    }
}
