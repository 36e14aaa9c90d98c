/*
 * Serializable pair of a name and a float value.
 */
using System;
using UnityEngine;


namespace BraroLia.Localization
{
    [Serializable]
    public class CustomVariables
    {
        public string name;
        public float value;
    }
}
