/*
 * Runs the main menu. Awake seeds any missing PlayerPrefs defaults, opens the level after each
 * starred one and builds one button per level from a template. It then lays the buttons out by
 * count and sets the sound, music, sensitivity and control-type widgets from stored values.
 * Buttons and sliders write back to PlayerPrefs, which carries the chosen level and settings into
 * the loaded scenes. Update keeps the sound and music on/off flags in step with their sliders
 * around 0.05. Event listeners show the no-money popup or hide the loading canvas, and OnBtnStart
 * is subscribed to ShopController.OnCloseShop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace BraroLia
{
    public class MenuManager : MonoBehaviour
    {

        [Header("GUI")]
        public GameObject popupMainMenu;
        public GameObject popupLevels;
        public GameObject popupOptions;
        public GameObject textLoading;
        public GameObject textLoadingLevel;
        public GameObject canvasLoading;
        public GameObject popupNoMoney;
        public GridLayoutGroup panelLevel; //панель с кнопками уровней
        public SwipePanelLevel panelLevelSwipe; //свайп панели с кнопками уровней
        public Image[] controlTypeImage;

        [Header("Button Sound On/Off")]
        public Image imageSoundButton;
        public Sprite soundEnabled;
        public Sprite soundDisabled;
        public Slider soundSlider;
        public float soundValue;

        [Header("Button Music On/Off")]
        public Image imageMusicButton;
        public Sprite musicEnabled;
        public Sprite musicDisabled;
        public Slider musicSlider;
        public float musicValue;

        [Header("Sensitivity")]
        public Slider senseSlider;
        /// <summary>
        /// Lower end of the sensitivity range. The slider's 0..1 maps linearly onto
        /// senseMin..senseMax, so senseMin and senseMax must differ or the normalisation divides by
        /// zero.
        /// </summary>
        public float senseMin;

        [Header("Buttons Select Level")]
        public GameObject panelLevels;
        public GameObject levelButton;
        /// <summary>
        /// Entry i holds the button for level i+1; PlayerPrefsLoad rebuilds the array when levelMax
        /// is not 1.
        /// </summary>
        public LevelButton[] levelButtons;

        [Header("Main")]
        public Camera cameraMain;
        public AudioListener cameraAudioListener;
        public AudioSource soundEffects;
        public AudioSource music;

        [Header("Game Parameters")]
        public int levelMax = 6;
        public float senseMax = 1f;
        public float senseValue = 0.5f;
        public bool soundOn = true;
        public bool musicOn = true;
        /// <summary>
        /// Index into controlTypeImage, also saved under the controlType key.
        /// </summary>
        public int controlType;

        private float ftimer;

        [Header("IAP")]
        public GameObject iapMessage;
        public GameObject iapMessageGold;

        [SerializeField]
        private GameObject popupShop;


        public void OpenGameUrl(string sUrl)
        {
            Application.OpenURL(sUrl);
        }


        public void OnBtnQuit()
        {
            Application.Quit();
        }


        public void OnBtnStart()
        {
            // Time.timeScale is global and survives LoadScene, so it is reset to 1 to keep a zero
            // scale from a paused game out of the loaded scene.
            Time.timeScale = 1;
            textLoading.SetActive(true);
            SceneManager.LoadScene("TGame");
        }

        public void OnShowShop()
        {
            popupShop.SetActive(true);
            popupMainMenu.SetActive(false);
        }


        public void OnBtnLevel(int n)
        {
            Debug.Log("<color=yellow><b>Уровень " + n + " загружен</b></color>");
            Time.timeScale = 1;
            // Saved before the load so the chosen level reaches the next scene through
            // PlayerPrefs.
            PlayerPrefs.SetInt("levelCurrent", n);
            textLoadingLevel.SetActive(true);
            SceneManager.LoadScene("Game"); //загружаем единая сцена
        }


        /// <summary>
        /// Must run before any menu widget is read. Defaults are written only for absent keys, so
        /// saved settings survive; the method then rebuilds level buttons and pushes stored values
        /// into the UI.
        /// </summary>
        public void PlayerPrefsLoad()
        {
            PlayerPrefs.SetInt("levelMax", levelMax);

            if (!PlayerPrefs.HasKey("sound"))
                PlayerPrefs.SetFloat("sound", 1);
            if (!PlayerPrefs.HasKey("soundOnOff"))
                PlayerPrefs.SetInt("soundOnOff", 1);
            if (!PlayerPrefs.HasKey("music"))
                PlayerPrefs.SetFloat("music", 1);
            if (!PlayerPrefs.HasKey("musicOnOff"))
                PlayerPrefs.SetInt("musicOnOff", 1);
            if (!PlayerPrefs.HasKey("sense"))
                PlayerPrefs.SetFloat("sense", senseValue);
            if (!PlayerPrefs.HasKey("scores"))
                PlayerPrefs.SetInt("scores", 0);
            if (!PlayerPrefs.HasKey("levelCurrent"))
                PlayerPrefs.SetInt("levelCurrent", 0);
            // Level 1 is seeded at 0 before the loop, so the loop leaves the first level open on a
            // fresh install.
            if (!PlayerPrefs.HasKey("levelStars1"))
                PlayerPrefs.SetInt("levelStars1", 0);

            // Star values are -1 for locked, 0 for open without stars and above 0 for earned
            // stars. Example with levelMax 3 and stored 2, -1, -1: at i=1 level 1 has stars and is
            // not last, so level 2 becomes 0; at i=2 it has 0 stars, so level 3 stays -1.
            for (int i = 1; i <= levelMax; i++)
            {
                if (!PlayerPrefs.HasKey("levelStars" + i)) //очистка данных о том что не открыто и нет звёзд
                    PlayerPrefs.SetInt("levelStars" + i, -1);
                else if (PlayerPrefs.GetInt("levelStars" + i) > 0 && i != PlayerPrefs.GetInt("levelMax")) //предыдущий пройден и не последний
                {
                    if (PlayerPrefs.GetInt("levelStars" + (i + 1)) == -1) //надо открыть следующий уровень
                        PlayerPrefs.SetInt("levelStars" + (i + 1), 0);
                }
            }
            
            if (levelMax != 1) //если сцена не единая
            {
                levelButtons = new LevelButton[levelMax];
                // The scene's own levelButton is entry 0 and also the template for the clones, so
                // its level number comes from the scene rather than this loop.
                levelButtons[0] = levelButton.GetComponent<LevelButton>();
                levelButtons[0].title.TextKey = "LEVEL1";

                for (int i = 2; i <= levelMax; i++)
                {
                    GameObject lvl = Instantiate(levelButton);
                    // SetParent keeps the world transform by default, which can change local scale
                    // under a scaled canvas, so the scale is reset to 1 below.
                    lvl.transform.SetParent(panelLevels.transform);
                    lvl.name = "btnLevel" + i;
                    lvl.GetComponent<LevelButton>().levelNumber = i;
                    lvl.GetComponent<LevelButton>().textLevelNumber.text = i.ToString();
                    lvl.GetComponent<LevelButton>().title.TextKey = "LEVEL" + i;
                    lvl.transform.localScale = new Vector3(1,1,1);
                    levelButtons[i - 1] = lvl.GetComponent<LevelButton>();
                }

                // Runs only after every entry is filled; when levelMax is 1 the buttons are not
                // refreshed here.
                LoadLevelButtons();
            }

            // While sound is off the slider shows 0, but the volume stored under sound is kept for
            // switching back on.
            soundOn = PlayerPrefs.GetInt("soundOnOff") == 1;

            if (soundOn) //вкючить звук на кнопке
            {
                imageSoundButton.sprite = soundEnabled;
                soundSlider.value = PlayerPrefs.GetFloat("sound");
            }
            else //выключить звук на кнопке
            {
                imageSoundButton.sprite = soundDisabled;
                soundSlider.value = 0;
            }

            musicOn = PlayerPrefs.GetInt("musicOnOff") == 1;

            if (musicOn) //вкючить музыку на кнопке
            {
                imageMusicButton.sprite = musicEnabled;
                musicSlider.value = PlayerPrefs.GetFloat("music");
            }
            else //выключить музыку на кнопке
            {
                imageMusicButton.sprite = musicDisabled;
                musicSlider.value = 0;
            }

            // Example with senseMin 0.1, senseMax 1 and a stored 0.55: the slider gets (0.55 -
            // 0.1) / 0.9 = 0.5. Values outside the range are clamped first.
            senseValue = Mathf.Clamp(PlayerPrefs.GetFloat("sense"), senseMin, senseMax);
            senseSlider.value = (senseValue - senseMin) / (senseMax - senseMin);

            if (levelMax <= 4) //меню с кнопками выбора уровня по 1 на строку 
            {
                // Screen.width / 10 is integer division, so on a 1080-pixel-wide screen the single
                // column is raised by 108.
                panelLevel.transform.position += new Vector3(0, Screen.width / 10, 0);
                panelLevel.constraintCount = 1;
                panelLevel.childAlignment = TextAnchor.MiddleCenter;
                panelLevelSwipe.enabled = false;
            }
            //меню с кнопками выбора уровня по 2 на строку 
            else if (levelMax <= 8)
            {
                panelLevel.constraintCount = 2;
                panelLevel.childAlignment = TextAnchor.MiddleCenter;
                panelLevelSwipe.enabled = false;
            }
            //меню с горизонтальной прокруткой
            else if (levelMax > 8)
            {
                panelLevel.constraintCount = 2;
                panelLevelSwipe.enabled= true;
                // levelMax/2 is integer division, so 10 and 11 levels give the same border.
                // Example at Screen.height 1080 with 10 levels: 1436.4 - 5*1080/4.5 = 1436.4 -
                // 1200 = 236.4.
                panelLevelSwipe.leftBorderX = (Screen.height * 1.33f) - ((levelMax/2) * Screen.height / 4.5f);
            }

            //ставим режим управления
            SetControlType(PlayerPrefs.GetInt("controlType", 0));
        }


        /// <summary>
        /// Expects levelButtons to hold at least levelMax entries; entry i gets the stored stars of
        /// level i+1.
        /// </summary>
        public void LoadLevelButtons()
        {
            for (int i = 0; i < levelMax; i++)
            {
                levelButtons[i].SetStars(PlayerPrefs.GetInt("levelStars" + (i + 1)));
            }
        }


        /// <summary>
        /// Toggles from the stored soundOnOff flag, not the soundOn field. On switch-off the volume
        /// is saved before the slider is zeroed, so the current level is kept for the next
        /// switch-on.
        /// </summary>
        public void OnBtnSoundOnOff()
        {
            if (PlayerPrefs.GetInt("soundOnOff") == 0) //вкючить звук
            {
                PlayerPrefs.SetInt("soundOnOff", 1);
                soundOn = true;
                imageSoundButton.sprite = soundEnabled;
                // Switching on restores the stored volume, which replaces whatever value the
                // slider was dragged to.
                soundSlider.value = PlayerPrefs.GetFloat("sound");
            }
            else //выключить звук
            {
                PlayerPrefs.SetInt("soundOnOff", 0);
                SaveSoundValue();
                soundOn = false;
                imageSoundButton.sprite = soundDisabled;
                soundSlider.value = 0;
            }
        }

        /// <summary>
        /// Mirrors OnBtnSoundOnOff with the music keys, flag and widgets.
        /// </summary>
        public void OnBtnMusicOnOff()
        {
            if (PlayerPrefs.GetInt("musicOnOff") == 0) //вкючить музыку
            {
                PlayerPrefs.SetInt("musicOnOff", 1);
                musicOn = true;
                imageMusicButton.sprite = musicEnabled;
                musicSlider.value = PlayerPrefs.GetFloat("music");
            }
            else //выключить музыку
            {
                PlayerPrefs.SetInt("musicOnOff", 0);
                SaveMusicValue();
                musicOn = false;
                imageMusicButton.sprite = musicDisabled;
                musicSlider.value = 0;
            }
        }

        void OnCloudLoaded()
        {
            canvasLoading.SetActive(false);
        }


        void ShowPopupNoMoney()
        {
            popupNoMoney.SetActive(true);
        }


        void OnEnable()
        {
            LANRIDOREventManager.AddEventListener(LANRIDOREvent.NO_MONEY, ShowPopupNoMoney);
            LANRIDOREventManager.AddEventListener(LANRIDOREvent.CLOUD_LOADED, OnCloudLoaded);
        }


        void OnDisable()
        {
            LANRIDOREventManager.RemoveEventListener(LANRIDOREvent.NO_MONEY, ShowPopupNoMoney);
            LANRIDOREventManager.RemoveEventListener(LANRIDOREvent.CLOUD_LOADED, OnCloudLoaded);
            // Drops the OnBtnStart subscription that Awake made, together with the event
            // listeners.
            Spore2D.GUI.ShopController.OnCloseShop -= OnBtnStart;
        }


        void Awake()
        {
            // Called in Awake, ahead of the Start of objects loaded with the scene, so defaults
            // and widgets are set before they run.
            PlayerPrefsLoad();

            if (music != null)
            {
                music.Play();
            }

            // While subscribed, the shop's close event loads the TGame scene through OnBtnStart.
            Spore2D.GUI.ShopController.OnCloseShop += OnBtnStart;
        }


        // Use this for initialization
        void Start()
        {
            
        }


        public void SaveSoundValue()
        {
            // A value below the 0.05 switch-off is not kept, or switching on would switch off again.
            if (soundSlider.value >= 0.05f)
                PlayerPrefs.SetFloat("sound", soundSlider.value);
        }


        public void SaveMusicValue()
        {
            if (musicSlider.value >= 0.05f)
                PlayerPrefs.SetFloat("music", musicSlider.value);
        }


        public void SaveSensitivityValue()
        {
            // Inverse of the normalisation in PlayerPrefsLoad: a slider at 0.5 with range 0.1 to 1
            // gives 0.1 + 0.5*0.9 = 0.55.
            senseValue = senseMin + (senseSlider.value * (senseMax - senseMin));
            PlayerPrefs.SetFloat("sense", senseValue);
        }

        //задает режим управления
        public void SetControlType(int n)
        {
            // n must be a valid index into controlTypeImage; an out-of-range value throws before
            // it is saved to PlayerPrefs.
            controlType = n;
            foreach (var image in controlTypeImage)
                image.color = new Color(1, 1, 1, 0.25f);
            controlTypeImage[controlType].color = new Color(1, 1, 1, 1);
            PlayerPrefs.SetInt("controlType", controlType);
        }

        // Update is called once per frame
        void Update()
        {
            // Dropping below 0.05 switches off and rising above 0.05 switches on; exactly 0.05
            // triggers neither. The switch-off save skips values below 0.05, so the stored volume
            // stays at its last saved level.
            if (soundOn)
                if (soundSlider.value < 0.05f)
                    OnBtnSoundOnOff();
            if (!soundOn)
                if (soundSlider.value > 0.05f)
                    OnBtnSoundOnOff();

            if (musicOn)
                if (musicSlider.value < 0.05f)
                    OnBtnMusicOnOff();
            if (!musicOn)
                if (musicSlider.value > 0.05f)
                    OnBtnMusicOnOff();

            ftimer += Time.unscaledDeltaTime;
        }

        public void GetReward()
        {
        }
    }
}
