/*
 * Declares five item kinds in the GUI namespace, with Jaw as the zero default.
 */
using BraroLia;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;



namespace Spore2D.GUI
{
    public enum ItemType
    {
        Jaw,
        Wing,
        Armor,
        Tail,
        Weapon
    }
}
