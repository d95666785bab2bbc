// Helpers for the scene builders: objects with their components, and the child objects a scene
// with everything wired would hold for a component's unassigned fields.
using System;
using System.Reflection;
using UnityEngine;

namespace Host.Scenes
{
    public static class Build
    {
        /// <summary>A new object with the component T, under the parent if given.</summary>
        public static T Object<T>(string name, Transform parent = null) where T : Component
        {
            return Child(name, parent).AddComponent<T>();
        }

        /// <summary>A new empty object, under the parent if given.</summary>
        public static GameObject Child(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>Fills the component's unassigned GameObject and component fields with fresh child
        /// objects named after the field.</summary>
        public static T Fill<T>(T component) where T : Component
        {
            for (var t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))
                        continue;
                    if (f.GetValue(component) as UnityEngine.Object != null)
                        continue;
                    if (f.FieldType == typeof(GameObject))
                        f.SetValue(component, Child(f.Name, component.transform));
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType != typeof(Transform) && f.FieldType != typeof(RectTransform))
                        f.SetValue(component, Child(f.Name, component.transform).AddComponent(f.FieldType));
                    else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform))
                        f.SetValue(component, Child(f.Name, component.transform).transform);
                }
            return component;
        }
    

        /// <summary>A blank placeholder sprite: the art is not part of the scripts.</summary>
        public static Sprite Sprite(string name)
        {
            var sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
            sprite.name = name;
            return sprite;
        }
    }
}
