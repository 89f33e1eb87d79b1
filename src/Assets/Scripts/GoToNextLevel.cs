using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoToNextLevel : MonoBehaviour
{
    public Arrows cs;
    public int UnlockLevel;
    public void Start()
    {
        UnlockLevel = 0;
    }
    public void Update() 
    {
        if(cs.YouWin == 1 && UnlockLevel == 0)
        {
            UnLockLevel();
            UnlockLevel = 1;
        }
    }
    public void UnLockLevel()
    {
        int CurrentLevel = SceneManager.GetActiveScene().buildIndex;
        if(CurrentLevel >= PlayerPrefs.GetInt("levels")){
            PlayerPrefs.SetInt("levels", CurrentLevel + 1);
        }
    }
}
