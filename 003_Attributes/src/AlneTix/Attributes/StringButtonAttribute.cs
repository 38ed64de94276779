/*
 * Unity field marker storing an action name, an extra size value and a visibility mode, all fixed
 * at construction since the properties are get-only.
 */
using UnityEngine;

namespace AlneTix.Attributes
{
    // usage:
    // [StringButton("DoSomething", 30)] public string targetValue = "scene1";

    public class StringButtonAttribute : PropertyAttribute
    {
        public string ActionName { get; }
        public int ExtraSize { get; }
        public Visibility VisibilityType { get; }

        public enum Visibility
        {
            OnlyPlayMode,
            OnlyEditorMode,
            PlayAndEditorMode
        }

        /// <summary>
        /// Visibility defaults to PlayAndEditorMode when not passed.
        /// </summary>
        public StringButtonAttribute(string actionName, int extraSize, Visibility visibility = Visibility.PlayAndEditorMode)
        {
            ActionName = actionName;
            ExtraSize = extraSize;
            VisibilityType = visibility;
        }
    }
}
