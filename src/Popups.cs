/*
 * Holds the two result panels. Enabling it hides both, and GameplayHandler then reveals one;
 * LevelPopup uses its gameplay and title references.
 */
using UnityEngine;

public class Popups : MonoBehaviour
{
    public GameObject levelCleared, levelFailed, titleUI, gameplay, gameplayUI;
   

    void OnEnable()
    {
        levelCleared.SetActive(false);
        levelFailed.SetActive(false);
    
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowLevelCleared()
    {
        levelCleared.SetActive(true);
    }

    public void ShowLevelFailed()
    {
        levelFailed.SetActive(true);
    }


}
