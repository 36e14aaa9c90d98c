/*
 * Applies a shared text style to a UI Text. On Awake it finds the scene's TextStylesBase, takes
 * the style at the position given by its type, and sets font size and colour. It then adds,
 * updates or removes the Shadow and Outline components to match the style's flags. It also runs in
 * edit mode, and with isTest set it reapplies every frame so style edits show at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BraroLia
{
    /// <summary>
    /// TextStyle picks a style by its position in TextStylesBase.styles; this type field plays no
    /// part in that lookup.
    /// </summary>
    [Serializable]
    public class Style
    {
        public TextStyleType type;
        public Color textColor;
        public int textSize;
        public Vector2 shadowOffset;
        public Vector2 outlineOffset;

        public bool useShadow = true;
        public Color shadowColor = Color.grey;

        public bool useOutline = true;
        public Color outlineColor = Color.grey;
    }

    [ExecuteInEditMode]
    public class TextStyle : MonoBehaviour
    {
        public TextStyleType type;
        public bool isTest;

        private Text text;
        private Shadow shadow;
        private Outline outline;

        private TextStylesBase styleBase;
        private Style style;

        private void Awake()
        {
            text = GetComponent<Text>();
            styleBase = FindObjectOfType<TextStylesBase>();
            ApplyParams();
        }

        void ApplyParams()
        {
            // Without a style base nothing is changed, not even the text's own size and colour.
            if (styleBase == null) return;

            // The enum value is used as an index, so styles needs an entry at every position a
            // type can take.
            style = styleBase.styles[(int)type];
            text.fontSize = style.textSize;
            text.color = style.textColor;

            // Outline derives from Shadow, so the shadow is the component of exactly that type.
            shadow = Array.Find(GetComponents<Shadow>(), s => s.GetType() == typeof(Shadow));

            if (style.useShadow)
            {
                if (shadow == null)
                {
                    shadow = gameObject.AddComponent<Shadow>();
                }
                shadow.effectColor = style.shadowColor;
                shadow.effectDistance = style.shadowOffset;
            }
            else
            {
                // DestroyImmediate is used because Destroy is not allowed in edit mode, where this
                // component also runs.
                if (shadow != null)
                    DestroyImmediate(shadow);
            }

            outline = GetComponent<Outline>();

            if (style.useOutline)
            {
                if (outline == null)
                {
                    outline = gameObject.AddComponent<Outline>();
                }
                outline.effectColor = style.outlineColor;
                outline.effectDistance = style.outlineOffset;
            }
            else
            {
                if (outline != null)
                    DestroyImmediate(outline);
            }
        }

        private void Update()
        {
            if (isTest)
                ApplyParams();
        }
    }
}
