// What the Unity editor gives the scene's author: objects under a parent, with the game's NGUI widgets,
// localised images and buttons, set up as the inspector would.
using Selbenix.Framework.Interface.Button;
using Selbenix.Framework.Interface.Image;
using UnityEngine;

namespace Player
{
    public static class SceneKit
    {
        public static GameObject Obj(Transform parent, string name, params System.Type[] components)
        {
            GameObject go = new GameObject(name, components);
            if (parent != null)
            {
                go.transform.parent = parent;
            }
            return go;
        }

        public static GameObject Obj(Transform parent, string name, Vector3 localPosition, params System.Type[] components)
        {
            GameObject go = Obj(parent, name, components);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>A panel of the game: a screen shown by PanelManager, hidden at start.</summary>
        public static GameObject Panel(Transform parent, string name)
        {
            GameObject panel = Obj(parent, name, typeof(UIPanel));
            panel.SetActive(false);
            return panel;
        }

        /// <summary>A sprite showing a localised image.</summary>
        public static LocalizedImage Image(Transform parent, string name, string imageId)
        {
            GameObject go = Obj(parent, name, typeof(UISprite));
            LocalizedImage image = go.AddComponent<LocalizedImage>();
            image.m_sprite = go.GetComponent<UISprite>();
            image.m_image = imageId;
            return image;
        }

        public static UILabel Label(Transform parent, string name, string text)
        {
            UILabel label = Obj(parent, name, typeof(UILabel)).GetComponent<UILabel>();
            label.text = text;
            return label;
        }

        /// <summary>A button of the game with its background image (default and pressed) and click sound.</summary>
        public static T Button<T>(Transform parent, string name) where T : SimpleButton
        {
            GameObject go = Obj(parent, name, typeof(BoxCollider));
            T button = go.AddComponent<T>();
            button.m_background = Image(go.transform, "Background", "button");
            button.m_defaultImage = "button";
            button.m_clickedImage = "button-pressed";
            button.m_sound = "click";
            return button;
        }

        public static SimpleButton Button(Transform parent, string name)
        {
            return Button<SimpleButton>(parent, name);
        }

        public static StateButton StateButton(Transform parent, string name)
        {
            GameObject go = Obj(parent, name, typeof(BoxCollider));
            StateButton button = go.AddComponent<StateButton>();
            button.m_background = Image(go.transform, "Background", string.Empty);
            return button;
        }

        /// <summary>An Animation holding the named clips: (name, length, then time and handler pairs of its events).</summary>
        public static Animation Animation(GameObject go, params AnimationClip[] clips)
        {
            Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            foreach (AnimationClip clip in clips)
            {
                animation.AddClip(clip, clip.name);
            }
            return animation;
        }
    
        /// <summary>A [SerializeField] private field, as the inspector sets it.</summary>
        public static void Set(object component, string field, object value)
        {
            component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(component, value);
        }
    }
}
