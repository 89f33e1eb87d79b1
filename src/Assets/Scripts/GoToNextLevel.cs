/*
 * Once Arrows reports a win, this stores the next build index in PlayerPrefs "levels".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoToNextLevel : MonoBehaviour
{
    public Arrows cs;
    public int Unlocked; //1 once the next level is unlocked
    public void Start()
    {
        Unlocked = 0;
    }
    public void Update() 
    {
        if(cs.YouWin == 1 && Unlocked == 0)
        {
            UnLockLevel();
            Unlocked = 1;
        }
    }
    public void UnLockLevel()
    {
        int CurrentLevel = SceneManager.GetActiveScene().buildIndex;
        // The value only rises: winning scene 2 with "levels" at 2 stores 3, while a stored 3
        // stays unchanged.
        if(CurrentLevel >= PlayerPrefs.GetInt("levels")){
            PlayerPrefs.SetInt("levels", CurrentLevel + 1);
        }
    }
}
