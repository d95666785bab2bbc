// What the screen shows, as text: active texts, buttons (with interactable), toggles, inputs,
// sliders, dropdowns and images' sprites, fills and tints, in hierarchy order.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds a text snapshot of the live UI by walking the scene hierarchy. Lines starts at each
    /// parentless object from PlayerLoop.ActiveObjects. Collect then recurses depth-first, so a
    /// parent's lines come before its children's. For each enabled component, Describe returns a
    /// line template holding a "{path}" placeholder, or null to skip the component. Collect
    /// replaces the placeholder with the slash-joined path from PathOf.
    /// </summary>
    public static class ScreenText
    {
        public static List<string> Lines()
        {
            var lines = new List<string>();
            // Root order follows ActiveObjects; within each root the order is the hierarchy order.
            foreach (var root in PlayerLoop.ActiveObjects().Where(g => g.transform.parent == null))
                Collect(root.transform, lines);
            return lines;
        }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            // Walks up the parents and inserts each name at the front, so Label under Button under
            // Canvas gives "Canvas/Button/Label".
            for (var t = go.transform; t != null; t = t.parent)
                names.Insert(0, t.name);
            return string.Join("/", names);
        }

        static void Collect(Transform t, List<string> lines)
        {
            var go = t.gameObject;
            // Returning here skips the whole subtree, because no child of an inactive object can
            // be active in the hierarchy.
            if (!go.activeInHierarchy)
                return;
            string path = PathOf(go);
            foreach (var c in go.GetComponents<Component>())
            {
                // Only disabled Behaviours are skipped; components such as Transform fall through
                // to Describe's default and give no line.
                if (c is Behaviour b && !b.enabled)
                    continue;
                string line = Describe(c);
                // Describe never knows the path, so the placeholder is filled here with the path
                // computed once per object.
                if (line != null)
                    lines.Add(line.Replace("{path}", path));
            }
            foreach (Transform child in t)
                Collect(child, lines);
        }

        static string Describe(Component c)
        {
            switch (c)
            {
                case Text text:
                    return string.IsNullOrEmpty(text.text) ? null : "text {path}: " + Quote(text.text);
                case TMP_Text tmp:
                    return string.IsNullOrEmpty(tmp.text) ? null : "text {path}: " + Quote(tmp.text);
                case Button button:
                    return "button {path}" + (button.interactable ? "" : " (not interactable)");
                case Toggle toggle:
                    return "toggle {path}: " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : " (not interactable)");
                case InputField input:
                    return "input {path}: " + Quote(input.text) + (input.interactable ? "" : " (not interactable)");
                case TMP_InputField tmpInput:
                    return "input {path}: " + Quote(tmpInput.text) + (tmpInput.interactable ? "" : " (not interactable)");
                case Slider slider:
                    return "slider {path}: " + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
                case Dropdown dropdown:
                    // An index outside the options prints the number alone, so a value of 2 with
                    // two options gives "dropdown X: 2".
                    return "dropdown {path}: " + dropdown.value + (dropdown.value < dropdown.options.Count ? " " + Quote(dropdown.options[dropdown.value].text) : "");
                case Image image:
                    // A bar stretched from the left edge fills as far as its right anchor.
                    var rt = image.rectTransform;
                    // With anchorMin.x 0, a vertical stretch, anchorMax.x 0.4 and fillAmount 1,
                    // fill becomes 0.4 and the line ends "fill 0.4".
                    float fill = rt.anchorMin.x == 0f && rt.anchorMax.y > rt.anchorMin.y ? Mathf.Min(image.fillAmount, rt.anchorMax.x) : image.fillAmount;
                    // A partial fill is reported even without a sprite, shown as "(no sprite)".
                    if (fill < 1f)
                        return "image {path}: " + SpriteName(image.sprite) + " fill " + fill.ToString("0.##", CultureInfo.InvariantCulture);
                    // A plain image without a sprite shows as its tint.
                    if (image.sprite == null)
                        return image.color == Color.white || image.color.a == 0f ? null : "image {path}: (no sprite) " + Tint(image.color);
                    return "image {path}: " + SpriteName(image.sprite);
                case Hero hero:
                    // A hero without an observer gives no line; its ground position is x and z
                    // with one decimal.
                    return hero.observer == null ? null : "hero {path}: at " + Number(hero.transform.position.x) + ", " + Number(hero.transform.position.z)
                        + " HP " + hero.GetPoint() + "/" + hero.GetMaxPoint() + " energy " + hero.GetEnergy() + "/" + hero.GetMaxEnergy() + (hero.IsDead() ? " (dead)" : "");
                default:
                    return null;
            }
        }

        static string Number(float f) { return f.ToString("0.0", CultureInfo.InvariantCulture); }

        /// <summary>
        /// A Color argument converts to Color32 and alpha is dropped, so pure red gives "#FF0000".
        /// </summary>
        static string Tint(Color32 c) { return "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2"); }

        static string SpriteName(Sprite sprite) { return sprite == null ? "(no sprite)" : sprite.name; }

        /// <summary>
        /// Newlines are escaped so every entry stays on one line.
        /// </summary>
        static string Quote(string s) { return "\"" + s.Replace("\n", "\\n") + "\""; }
    }
}
