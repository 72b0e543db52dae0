/*
 * Runs one timed round each time this component is enabled. OnEnable resets the labels, the
 * banners and the timer fill, starts a coroutine that ticks once per second, and asks GameManager
 * to start the level. When the time is up it sets GameManager.isTimesUp, shows a banner and, two
 * seconds later, opens the cleared popup if the score reached the target or the failed popup
 * otherwise. Clearing a level stores the next level number before the popup opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameplayHandler : MonoBehaviour
{

    public Text currentLevel,scoretxt,targettxt;
    public Popups gamePopups;
    public Image feedback,timerBar;
    public GameObject timesUp,bonusLevel;
    public Sprite good, perfect;
    private float elapsedTime;

    void OnEnable()
    {
        timesUp.SetActive(false);
        int level = PlayerPrefs.GetInt("playerlevel", 1);
        elapsedTime = 0.0f;
        currentLevel.text = "Level\n" + level;

        // The coroutine runs up to its first wait right away, so the round length is read here
        // from the stored level.
        StartCoroutine(UpdateTimer());

        timerBar.fillAmount = 1.0f;

        GameManager.getInstance.StartCurrentLevel();

        feedback.gameObject.SetActive(false);
        bonusLevel.SetActive(false);

        scoretxt.text = "Score : " + GameManager.getInstance.score;
        // Recomputes from the same stored score and level that StartCurrentLevel just used, so the
        // label matches GameManager.targetScore.
        targettxt.text = "Target : " + GameManager.getInstance.GetCurrentLevelTargetScore(GameManager.getInstance.score);

        if(level % 5 == 0)
        {
            bonusLevel.SetActive(true);
        }

        AudioManager.getInstance.UpdateMusic(false);

    }

    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowFeedBack(FEEDBACK type)
    {
        if(type == FEEDBACK.GOOD)
        {
            feedback.sprite = good;
        }else
        {
            feedback.sprite = perfect;
        }

        feedback.gameObject.SetActive(true);
        // Each call schedules its own hide one second later.
        Invoke("DisableFeedback", 1.0f);
    }

    void DisableFeedback()
    {
        feedback.gameObject.SetActive(false);
    }



    /// <summary>
    /// The loop runs while elapsedTime &lt; max, so a 60 s level waits 60 ticks and the fill
    /// drains to 0.
    /// </summary>
    IEnumerator UpdateTimer()
    {
        // Read once per round. Each tick lowers the fill by 1/max after its wait; at 57 s, 57
        // ticks drain it from 1 to about 0.
        int maxAllowedTime = GameManager.getInstance.GetCurrentLevelTime();
        while (elapsedTime < maxAllowedTime)
        {
            elapsedTime += 1;
            yield return new WaitForSeconds(1);

            timerBar.fillAmount -= 1.0f / maxAllowedTime;
        }

        
        // Stops further throws from being launched.
        GameManager.getInstance.isTimesUp = true;
        timesUp.SetActive(true);
        // On bonus levels the target is 0, so any nonnegative score takes the cleared branch.
        if(GameManager.getInstance.score >= GameManager.getInstance.targetScore)
        {
            // The two-second delay keeps the times-up banner visible before the popup replaces it.
            Invoke("ShowLevelClearedPopup", 2.0f);
        }
        else
        {
            Invoke("ShowLevelFailedPopup", 2.0f);
        }
        
    }

    void ShowLevelFailedPopup()
    {
        timesUp.SetActive(false);
        gamePopups.gameObject.SetActive(true);
        gamePopups.ShowLevelFailed();
    }

    void ShowLevelClearedPopup()
    {
        timesUp.SetActive(false);
        // Saving the next level before the popup means that re-enabling gameplay from the popup
        // starts at the new level.
        int level = PlayerPrefs.GetInt("playerlevel", 1);
        level++;
        PlayerPrefs.SetInt("playerlevel", level);
        PlayerPrefs.Save();
        gamePopups.gameObject.SetActive(true);
        gamePopups.ShowLevelCleared();
    }
}
