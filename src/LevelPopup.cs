/*
 * Result popup shown inside Popups. On enable it switches the music, lists the stored cumulative
 * score and high score, finds its parent Popups and requests an interstitial ad. Each button plays
 * a tap sound, waits 0.5 s, plays the move-out clip and after another 1.333 s tears the popup
 * down. It then either re-enables the gameplay objects or returns to the title screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelPopup : MonoBehaviour
{
    public Text detailsTxt;
    public Popups popuphandler;
    void Awake()
    {

    }

    void OnEnable()
    {
        AudioManager.getInstance.UpdateMusic(true);
        // This is the running total saved by GameManager.UpdateScore, not the points from the last
        // level alone.
        int levelScore = PlayerPrefs.GetInt("score", 0);
        int highscore = PlayerPrefs.GetInt("highscore", 0);

        detailsTxt.text = "Score : " + levelScore + "\n\nHigh Score : " + highscore;

        // Any value assigned in the inspector is replaced by the nearest Popups parent.
        popuphandler = GetComponentInParent<Popups>();
        AdsManager.getInstance.ShowAdmobInterstitial();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickNext()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        Invoke("MoveOutAndLoadNextLevel", 0.5f);
    }
    public void OnClickRetry()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        Invoke("MoveOutAndRetry", 0.5f);
    }

    public void OnClickBack()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        Invoke("MoveOutAndGoBack", 0.5f);
    }

    void MoveOutAndLoadNextLevel()
    {
        GetComponent<Animator>().Play("levelpopup_moveout");
        Invoke("LoadNextLevel", 1.333f);
    }

    void MoveOutAndRetry()
    {
        GetComponent<Animator>().Play("levelpopup_moveout");
        Invoke("RestartCurrentLevel", 1.333f);
    }

    void MoveOutAndGoBack()
    {
        GetComponent<Animator>().Play("levelpopup_moveout");
        Invoke("GotoHome", 1.333f);
    }

    


    /// <summary>
    /// Turning the gameplay objects off and then on makes their OnEnable handlers run again, so a
    /// fresh round starts from the stored level and score.
    /// </summary>
    void LoadNextLevel()
    {
        gameObject.SetActive(false);
        popuphandler.gameObject.SetActive(false);

        popuphandler.gameplay.SetActive(false);
        popuphandler.gameplayUI.SetActive(false);
        popuphandler.gameplay.SetActive(true);
        popuphandler.gameplayUI.SetActive(true);

    }

    /// <summary>
    /// Does the same as LoadNextLevel; only a cleared level has already advanced the stored level,
    /// so after a failure this replays the same level.
    /// </summary>
    void RestartCurrentLevel()
    {
        gameObject.SetActive(false);
        popuphandler.gameObject.SetActive(false);

        popuphandler.gameplay.SetActive(false);
        popuphandler.gameplayUI.SetActive(false);
        popuphandler.gameplay.SetActive(true);
        popuphandler.gameplayUI.SetActive(true);
    }

    /// <summary>
    /// Leaves gameplay disabled and enables the title screen.
    /// </summary>
    void GotoHome()
    {
        gameObject.SetActive(false);
        popuphandler.gameObject.SetActive(false);

        popuphandler.gameplay.SetActive(false);
        popuphandler.gameplayUI.SetActive(false);
        popuphandler.titleUI.SetActive(true);
    }





}
