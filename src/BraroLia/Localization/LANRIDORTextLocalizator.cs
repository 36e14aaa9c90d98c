/*
 * Fills the attached Text with the string that LANRIDORLocalization.Instance returns for textKey.
 * This runs at Start, on enable, whenever the key is set, and on each UPDATE_GUI event while the
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;


namespace BraroLia.Localization
{
    public class LANRIDORTextLocalizator : MonoBehaviour
    {
        [SerializeField]
        private string textKey;
        private Text text;


        public string TextKey
        {
            get
            {
                return textKey;
            }

            set
            {
                textKey = value;
                Refresh();
            }
        }


        void Start()
        {
            Refresh();
        }


        void Refresh()
        {
            // Does nothing while the key is empty or no localization instance exists yet.
            if (textKey != string.Empty)
                if (LANRIDORLocalization.Instance != null)
                {
                    text = GetComponent<Text>();
                    string str = LANRIDORLocalization.Instance.GetText(textKey);
                    // An empty result leaves the current text in place, so the text set in the
                    // scene stays as a fallback.
                    if (str != string.Empty)
                    {
                        text.text = str;
                    }
                }
        }


        void OnEnable()
        {
            LANRIDOREventManager.AddEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
            Refresh();
        }


        void OnDisable()
        {
            LANRIDOREventManager.RemoveEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
        }
    }
}
