/*
 * A test screen that shows a loading panel until two loads have both reported: the ad init
 * callback and the cloud load for bookId. Each callback appends a status line to charText, and the
 * sheet callback also lists every character row. Whichever callback arrives second hides the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestAds : MonoBehaviour
{
    [SerializeField]
    private GameObject loadingPanel;
    [SerializeField]
    private Text charText;
    [SerializeField]
    private string bookId;

    private bool adsLoaded;
    private bool balanceLoaded;

    private void Start()
    {
        charText.text = "Загрузка данных..\n";
    }

    private void OnEnable()
    {
        loadingPanel.SetActive(true);
        GBNHZinit.AddOnLoadListener(OnAdsLoad);
        // Listeners are added on enable and removed on disable, so callbacks only reach an active
        // object.
        LANRIDORCloud.AddOnLoadListener(OnLoad);
    }

    private void OnDisable()
    {
        GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
        LANRIDORCloud.RemoveOnLoadListener(OnLoad);
    }

    private void OnAdsLoad(bool ok)
    {
        charText.text += (ok) ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
        adsLoaded = true;
        // The panel hides here only if the sheet data has also loaded.
        if (balanceLoaded) loadingPanel.SetActive(false);
    }

    private void OnLoad(string id, bool success)
    {
        // Loads for other books are ignored, and only bookId sets balanceLoaded.
        if (id == bookId)
        {
            CharInfo[] charInfo = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
            if (charInfo != null)
            {
                // success picks between the cloud message and the file message, and each row is
                // printed as "index - name (age) health" with health in red.
                charText.text += (success) ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
                for(int i = 0; i < charInfo.Length; i++)
                    charText.text += i.ToString() + " - " + charInfo[i].name + " (" + charInfo[i].age + ") <color=red>" + charInfo[i].health + "</color>\n";
            }
            else
            {
                // A null sheet means there were no rows, and the message still depends on success.
                charText.text += (success) ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
            }
            balanceLoaded = true;
            if (adsLoaded) loadingPanel.SetActive(false);
            
        }
    }

    public void Restart()
    {
        loadingPanel.SetActive(true);
        SceneManager.LoadScene(0);
    }

    public void Reward()
    {
        charText.text = "Reward\n";
    }

    /// <summary>
    /// The row type for the characters sheet; each public field is shown in the status text.
    /// </summary>
    [System.Serializable]
    public class CharInfo
    {
        public string name;
        public int age;
        public float health;
    }
}
