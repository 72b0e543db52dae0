/*
 * Singleton that holds level state for a round, with score and level stored in PlayerPrefs under
 * "score", "highscore" and "playerlevel". Each round, GameplayHandler calls StartCurrentLevel,
 * which reloads the stored score, derives the target from the stored level and starts the spawner
 * in bonus mode on every fifth level and casual mode otherwise. UpdateScore adds points, saves
 * them, records a new high score and writes the score label. GetCurrentLevelTime sets the round
 * length from the level, and NumberGenerator shows a value of up to three digits over a bottle
 * point, hiding it again one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public enum FEEDBACK { GOOD, PERFECT }
/// <summary>
/// BONUS is chosen on every fifth level and CASUAL on all others.
/// </summary>
public enum GAMEPLAYTYPE { BONUS, CASUAL }
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; getInstance falls back to a scene search while it is still null.
    /// </summary>
    static GameManager _instance = null;

    public RectTransform[] bottlePoints;
    public Sprite[] numbers;
    public ShowToast showToast;
    /// <summary>
    /// Reset at each level start and set by GameplayHandler when the timer runs out; StoneThrower
    /// throws nothing while it is true.
    /// </summary>
    public bool isTimesUp;
    public int stoneStartID = 0;
    /// <summary>
    /// Reset at level start and whenever a stone whose ID is not -1 reaches the Bottom trigger.
    /// </summary>
    public int hitCount = 0;
    public int score = 0;
    public int targetScore;
    public BottlesSpawner bottleSpawner;
    public GameplayHandler gameplayHandler;
    public Image fistDigit, secondDigit, thirdDigit;


    public static GameManager getInstance
    {
        get
        {
            // Covers access before this component's Awake has run; if no GameManager exists in the
            // scene the result stays null.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }


    void Awake()
    {
        _instance = this;
        // Score is cumulative across levels, so it is restored from storage rather than starting
        // at zero.
        score = PlayerPrefs.GetInt("score", 0);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// ALL public function 
    /// </summary>
    public void StartCurrentLevel()
    {
        hitCount = 0;
        isTimesUp = false;
        score = PlayerPrefs.GetInt("score", 0);

        targetScore = GetCurrentLevelTargetScore(score);

        // Level 1 is assumed when nothing has been stored yet.
        int currentlevel = PlayerPrefs.GetInt("playerlevel", 1);

        // Levels 5, 10, 15 and so on are bonus levels, which also get a target of 0 from
        // GetCurrentLevelTargetScore.
        if (currentlevel % 5 == 0)
        {
            bottleSpawner.StartGame(GAMEPLAYTYPE.BONUS);
        }
        else
        {
            bottleSpawner.StartGame(GAMEPLAYTYPE.CASUAL);
        }
       
    }

    void ShowBonusLevelTxt()
    {
        gameplayHandler.bonusLevel.SetActive(true);
    }

    public void UpdateScore(int s)
    {
        score += s;

        int _highscore = PlayerPrefs.GetInt("highscore", 0);

        // The new total is compared after adding, so a single call can both set and post a new
        // best.
        if(_highscore < score)
        {
            PlayerPrefs.SetInt("highscore", score);
            PlayerPrefs.Save();

            AdsManager.getInstance.PostScoreToGooglePlayLeaderboards(score);
        }

        // Saved on every call so a retry or restart resumes from this total.
        PlayerPrefs.SetInt("score", score);
        PlayerPrefs.Save();
      
        gameplayHandler.scoretxt.text = "Score : " + score;

    }

    /// <summary>
    /// Adds level times a step to the given score: 20 per level below level 10, 15 for levels 10 to
    /// 19, and 10 from level 20 on. For example score 100 at level 12 gives 100 + 180 = 280. Also
    /// writes the targetScore field as a side effect.
    /// </summary>
    public int GetCurrentLevelTargetScore(int myscore)
    {
        int level = PlayerPrefs.GetInt("playerlevel", 1);

        int target = 0;

        if(level < 10)
        {
            target = myscore + (level * 20);
        }else if(level >= 10 && level < 20)
        {
            target = myscore + (level * 15);
        }else
        {
            target = myscore + (level * 10);
        }

        targetScore = target;

        if(level % 5 == 0)
        {
            targetScore = 0;
        }

        return targetScore;
    }
    public int GetCurrentLevelTime()
    {
        int level = PlayerPrefs.GetInt("playerlevel", 1);

        int maxAllowedTime = 60;

        // level / 5 is integer division done before CeilToInt, so this is a floor: level 12 gives
        // 2, and 55 + 2 = 57 seconds; level 20 gives 30 + 4 = 34.
        int levelmultiplier = Mathf.CeilToInt(level / 5);
        

        if(level < 10)
        {
            maxAllowedTime = 60;
        }else if(level >= 10 && level < 20)
        {
            maxAllowedTime = 55;
        }
        else
        {
            maxAllowedTime = 30;
        }

        maxAllowedTime += levelmultiplier;

        return maxAllowedTime;

    }

    public void ShowFeedback(FEEDBACK feedback)
    {
        gameplayHandler.ShowFeedBack(feedback);
    }
    /// <summary>
    /// All three digit images are moved under the chosen bottle point, so bottleindex must be a
    /// valid index into bottlePoints. numbers is indexed by digit value and must hold its sprites
    /// in the order 0 to 9; for example 47 shows numbers[4] and numbers[7] and hides the third
    /// image.
    /// </summary>
    public void NumberGenerator(int value, int bottleindex)
    {
        string displayNumber = value.ToString();

        fistDigit.rectTransform.parent = bottlePoints[bottleindex];
        secondDigit.rectTransform.parent = bottlePoints[bottleindex];
        thirdDigit.rectTransform.parent = bottlePoints[bottleindex];

        if (displayNumber.Length == 1)
        {
            secondDigit.gameObject.SetActive(false);
            thirdDigit.gameObject.SetActive(false);

            fistDigit.sprite = numbers[value];
            fistDigit.gameObject.SetActive(true);

        }
        else if (displayNumber.Length == 2)
        {
            thirdDigit.gameObject.SetActive(false);

            int firstdigitvalue = (int) char.GetNumericValue(displayNumber[0]);
            int seconddigitvalue = (int)char.GetNumericValue(displayNumber[1]);


            fistDigit.sprite = numbers[firstdigitvalue];
            secondDigit.sprite = numbers[seconddigitvalue];

            fistDigit.gameObject.SetActive(true);
            secondDigit.gameObject.SetActive(true);

        }
        else if (displayNumber.Length == 3)
        {
            int firstdigitvalue = (int)char.GetNumericValue(displayNumber[0]);
            int seconddigitvalue = (int)char.GetNumericValue(displayNumber[1]);
            int thirddigitvalue = (int)char.GetNumericValue(displayNumber[2]);


            fistDigit.sprite = numbers[firstdigitvalue];
            secondDigit.sprite = numbers[seconddigitvalue];
            thirdDigit.sprite = numbers[thirddigitvalue];

            fistDigit.gameObject.SetActive(true);
            secondDigit.gameObject.SetActive(true);
            thirdDigit.gameObject.SetActive(true);
        }

        // The hide runs one second after each call, whichever branch was taken.
        Invoke("DisableNumbers", 1.0f);
    }
    void DisableNumbers()
    {
        fistDigit.gameObject.SetActive(false);
        secondDigit.gameObject.SetActive(false);
        thirdDigit.gameObject.SetActive(false);
    }
}
