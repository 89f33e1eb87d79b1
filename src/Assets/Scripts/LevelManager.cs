using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    private int levelUnLock; //count of levels
    public Button[] buttons; //buttons of levels
    private void Start() //enable only unlocked level buttons
    {
        // The default of 1 enables only the first button, and "levels" of 2 enables buttons 0 and
        // 1. Buttons must follow level order.
        levelUnLock = PlayerPrefs.GetInt("levels", 1);
        for(int i = 0; i < buttons.Length; i++){
            buttons[i].interactable = false;
        }
        for(int i = 0; i < levelUnLock && i < buttons.Length; i++){
            buttons[i].interactable = true;
        }
    }
    public void loadLevel(int levelIndex) { //load level scene
        SceneManager.LoadScene(levelIndex);
    }
}
