/*
 * Holds the style list that TextStyle indexes by its TextStyleType value.
 */
using UnityEngine;

namespace BraroLia
{
    public class TextStylesBase : MonoBehaviour
    {
        public Style[] styles;
    }
}
