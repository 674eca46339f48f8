/*
 * Runs the game's panels and level flow as a singleton. On Start it initialises GALDAVO, restores
 * the saved level index, labels it, and loads that scene if another one is active. Winning and
 * losing show their panels with one interstitial per instance, while nextLevel and retryLevel show
 * ads before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Util;
using GALDAVO;

public class UiManager : MonoBehaviour {

    [SerializeField]
    private GameObject winPanel;
    [SerializeField]
    private GameObject loosePanel;
    [SerializeField]
    private GameObject playPanel;
    [SerializeField]
    private GameObject inGamePanel;
    [SerializeField]
    Text levelText;
    [SerializeField]
    GameObject popUpText;

    private int currentLevelIndex;

    public static UiManager instance;

    bool interstitialShown;
    /// <summary>
    /// A second UiManager destroys its whole GameObject, so only the first instance answers
    /// UiManager.instance.
    /// </summary>
    private void Awake() {
        if (!instance) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }
    void Start() {

        GALDAVOManager.Instance.InitGALDAVO();

        currentLevelIndex = getLevelIndex();
        setLevelText();


        if (SceneManager.GetActiveScene().buildIndex != currentLevelIndex) {
            SceneManager.LoadScene(currentLevelIndex);
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }

    public void win() {
        disableInGamePanel();
        // The win panel appears 1.5 seconds later through delayWinPanel, which Invoke finds by
        // name, so renaming that method breaks it.
        Invoke("delayWinPanel", 1.5f);

    }

    private void delayWinPanel() {

      winPanel.SetActive(true);
        // The interstitial shows once for this UiManager, whether reached by winning or losing.
        if (!interstitialShown) {

            GALDAVOManager.Instance.ShowHelperInterstitial();
            interstitialShown = true;
        }
    }

    public void Loose() {
       loosePanel.SetActive(true);
        if (!interstitialShown) {

            GALDAVOManager.Instance.ShowHelperInterstitial();
            interstitialShown = true;
        }

    }

    public void startPlay() {
        playPanel.SetActive(false);
        GameManager.instance.startGame();
    }

    public void nextLevel() {
        currentLevelIndex++;

        // Levels wrap after 24, so index 25 becomes 0 before it is saved.
        if (currentLevelIndex > 24) {
            currentLevelIndex = 0;
        }
        setLevelIndex(currentLevelIndex);

        GALDAVOManager.Instance.ShowHelperFullScreenVideoAd();
        GALDAVOManager.Instance.ShowBannerView();
        SceneManager.LoadScene(currentLevelIndex);
    }

    public void retryLevel() {

        GALDAVOManager.Instance.ShowHelperFullScreenVideoAd();
        GALDAVOManager.Instance.ShowBannerView();
        SceneManager.LoadScene(currentLevelIndex);
    }



    private void setLevelIndex(int index) {
        PlayerPrefs.SetInt("LevelIndex", index);
    }

    private int getLevelIndex() {
        // With nothing saved yet, the game starts at build index 1.
        return PlayerPrefs.GetInt("LevelIndex", 1);
    }

    public void enablePopUpText(Vector3 startPosition) {

        // The world position becomes a screen point, and the popup is spawned there as a child of
        // this object.
        startPosition = Camera.main.WorldToScreenPoint(startPosition);
        Instantiate(popUpText, startPosition, Quaternion.identity, transform);




    }


    void setLevelText() {
        // The Chinese language gets the Chinese label; any other language gets the English one.
        if (LanguageUtil.Instance.gameLanguage == LanguageType.CN) {
            levelText.text = "关卡 " + currentLevelIndex;
        } else {
            levelText.text = "Level " + currentLevelIndex;
        }
    }
    public void enableInGamePanel() {
        inGamePanel.SetActive(true);
    }

    public void disableInGamePanel() {
        inGamePanel.SetActive(false);
    }



}
