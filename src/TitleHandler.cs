/*
 * Title screen controller. On enable it switches the music, hides the popup and gameplay objects,
 * hides all buttons and reveals them one at a time, shows the stored high score and requests an
 * interstitial. Continue, or New Game once progress is reset, plays the buttons out in reverse,
 * enables gameplay and gameplayUI, then disables the title. New Game above level 1 asks for
 * confirmation first: Yes resets score and level to their start values, and No only closes the
 * popup. The leaderboard, more-games and privacy buttons act after short delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleHandler : MonoBehaviour
{
    public GameObject popUp;
    public Text highScore;
    public GameObject[] allBtns;
    public GameObject gameplay, gameplayUI;
    void Awake()
    {
    }
    void OnEnable()
    {
        AudioManager.getInstance.UpdateMusic(true);
        popUp.SetActive(false);
        gameplayUI.SetActive(false);
        gameplay.SetActive(false);
        // Buttons start hidden so that EnableAllButtons can reveal them in sequence.
        for (int indx = 0; indx < allBtns.Length; indx++)
        {
            allBtns[indx].SetActive(false);
        }
        StartCoroutine(EnableAllButtons());


        int _highscore = PlayerPrefs.GetInt("highscore", 0);
        highScore.text = "High Score\n" + _highscore;

        AdsManager.getInstance.ShowChartboostInterstitial();


    }


    /// <summary>
    /// First button appears after 0.5 s, then one more every 0.1 s; with four buttons the last
    /// shows at 0.8 s.
    /// </summary>
    IEnumerator EnableAllButtons()
    {
        yield return new WaitForSeconds(0.5f);
        for (int indx = 0; indx < allBtns.Length; indx++)
        {
            allBtns[indx].SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }

    }

    /// <summary>
    /// Walks from the last button to the first, playing moveOut and hiding each after 0.1 s.
    /// Enabling gameplay and gameplayUI then starts a round through their OnEnable handlers, and
    /// disabling this object comes last because it stops the coroutine.
    /// </summary>
    IEnumerator DisableAllButtons()
    {
        yield return new WaitForSeconds(0.5f);
        for (int indx = allBtns.Length - 1; indx >= 0; indx--)
        {
            allBtns[indx].GetComponent<Animator>().Play("moveOut");
            allBtns[indx].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            allBtns[indx].SetActive(false);
        }

        gameplay.SetActive(true);
        gameplayUI.SetActive(true);

        gameObject.SetActive(false);
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }


    public void OnClickContinue()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        StartCoroutine(DisableAllButtons());
    }


    public void OnClickNewGame()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        int level = PlayerPrefs.GetInt("playerlevel", 1);

        // A stored level above 1 means progress exists, so the player is asked before it is wiped.
        if (level > 1)
        {
            popUp.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("score", 0);
            PlayerPrefs.SetInt("playerlevel", 1);
            // Keeps the in-memory score in step with the reset stored value.
            GameManager.getInstance.score = 0;
            PlayerPrefs.Save();
            StartCoroutine(DisableAllButtons());
        }
    }

    public void OnClickYes()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        PlayerPrefs.SetInt("score", 0);
        PlayerPrefs.SetInt("playerlevel", 1);
        GameManager.getInstance.score = 0;
        PlayerPrefs.Save();

        // Waits 0.25 s, plays the popup's move-out clip, then starts the game 0.353 s later.
        Invoke("YesAndMoveOutPopUp", 0.25f);
    }

    void YesAndMoveOutPopUp()
    {
        popUp.GetComponent<Animator>().Play("popup_moveout");
        Invoke("StartNewGame",0.353f);
    }

     /// <summary>
     /// The No path only closes the popup; stored progress is left unchanged.
     /// </summary>
     void NoAndMoveOutPopUp()
    {
        popUp.GetComponent<Animator>().Play("popup_moveout");
        Invoke("DisablePopup", 0.353f);
    }
    public void OnClickNo()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        Invoke("NoAndMoveOutPopUp", 0.25f);
    }


    void DisablePopup()
    {
        popUp.SetActive(false);
    }
  
    void StartNewGame()
    {
        popUp.SetActive(false);
        StartCoroutine(DisableAllButtons());
    }

    public void OnClickLeaderboards()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        Invoke("ShowLeaderboards", 0.5f);
    }

    void ShowLeaderboards()
    {
        AdsManager.getInstance.ShowPlayGameLeaderboards();
    }

    public void OnClickMoreGame()
    {
        AudioManager.getInstance.PlayEffect(SOUNDEFFECT.UITAP);
        Invoke("ShowMoreGames", 0.5f);
    }

    void ShowMoreGames()
    {
        // Hands a fixed link to the platform to open outside the game.
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Games+Studio");
    }

    public void OnClickPrivacyPolicy()
    {
        Invoke("ShowPrivacyPolicy", 0.25f);    
    }


    void ShowPrivacyPolicy()
    {
        Application.OpenURL("http://studio.example/privacy-policy.html");
    }

}
