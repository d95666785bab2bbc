// Helpers for the scene builders: the UI objects and Animator controllers a scene file would hold,
// wired as the inspector would wire them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class Ui
    {
        public static Transform Canvas(string name = "Canvas")
        {
            var canvas = new GameObject(name, typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            return canvas.transform;
        }

        public static Text Text(string name, Transform parent)
        {
            return Build.Object<Text>(name, parent);
        }

        public static Image Image(string name, Transform parent)
        {
            return Build.Object<Image>(name, parent);
        }

        /// <summary>A button whose onClick calls target.method, with an argument if given.</summary>
        public static Button Button(string name, Transform parent, UnityEngine.Object target = null, string method = null, object argument = null)
        {
            var button = Build.Object<Button>(name, parent);
            if (target != null)
                Listen(button.onClick, target, method, argument);
            return button;
        }

        /// <summary>A toggle whose onValueChanged calls target.method, with an argument if given.</summary>
        public static Toggle Toggle(string name, Transform parent, UnityEngine.Object target = null, string method = null, object argument = null)
        {
            var toggle = Build.Object<Toggle>(name, parent);
            if (target != null)
                Listen(toggle.onValueChanged, target, method, argument);
            return toggle;
        }

        /// <summary>An EventTrigger that sends the pointer going down and up to target's MouseDown and
        /// MouseUp (a preview turned by a drag).</summary>
        public static EventTrigger Drag(string name, Transform parent, UnityEngine.Object target)
        {
            var drag = Build.Object<EventTrigger>(name, parent);
            foreach (var (id, method) in new[] { (EventTriggerType.PointerDown, "MouseDown"), (EventTriggerType.PointerUp, "MouseUp") })
            {
                var entry = new EventTrigger.Entry { eventID = id };
                Listen(entry.callback, target, method);
                drag.triggers.Add(entry);
            }
            return drag;
        }

        public static void Listen(UnityEventBase e, UnityEngine.Object target, string method, object argument = null)
        {
            switch (argument)
            {
                case null:
                    e.AddPersistentListener(target, method);
                    break;
                case int i:
                    e.AddPersistentListener(target, method, i);
                    break;
                case UnityEngine.Object o:
                    e.AddPersistentListener(target, method, o);
                    break;
                default:
                    throw new ArgumentException("argument " + argument);
            }
        }

        /// <summary>An Animator whose controller has the given states, each with its length.</summary>
        public static AnimatorController Animator(GameObject go, string defaultState, params (string state, float length)[] states)
        {
            var controller = new AnimatorController { defaultState = defaultState };
            foreach (var (state, length) in states)
                controller.AddState(state, length);
            var animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            return controller;
        }

        /// <summary>A TransitionUI panel: CanvasGroup, and an Animator whose "hide" ends in
        /// EndAnimator, as its clips do.</summary>
        public static T Panel<T>(string name, Transform parent) where T : TransitionUI
        {
            var panel = Build.Object<T>(name, parent);
            panel.cg = panel.gameObject.AddComponent<CanvasGroup>();
            var controller = Animator(panel.gameObject, "idle", ("idle", 0f), ("show", 0.3f), ("hide", 0.3f));
            controller.Find("hide").AddEvent(0.3f, "EndAnimator");
            panel.anima = panel.GetComponent<Animator>();
            return panel;
        }

        /// <summary>The full-screen fade: "anime_show" runs the action (ejecute_action), "anime_hide"
        /// turns the backdrop off (hide).</summary>
        public static Transicion_Panel Transicion(Transform parent)
        {
            var panel = Build.Object<Transicion_Panel>("Transicion_Panel", parent);
            panel.fondo_oscuro = Build.Child("fondo_oscuro", panel.transform);
            panel.fondo_oscuro.SetActive(false);
            var controller = Animator(panel.gameObject, "idle", ("idle", 0f), ("anime_show", 0.5f), ("anime_show_fast", 0.2f), ("anime_hide", 0.5f));
            controller.Find("anime_show").AddEvent(0.5f, "ejecute_action");
            controller.Find("anime_show_fast").AddEvent(0.2f, "ejecute_action");
            controller.Find("anime_hide").AddEvent(0.5f, "hide");
            panel.anima = panel.GetComponent<Animator>();
            return panel;
        }
    }
}
