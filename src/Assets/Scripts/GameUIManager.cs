/*
 * Drives the pause, tutorial, restart and scene-loading buttons, and freezes or resumes play
 * through Time.timeScale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameUIManager : MonoBehaviour
{
    public GameObject HowToPlayPanel;
    public GameObject PausePanel;
    private Arrows cs;

    public void Start()
    {
        // Arrows must sit on this same GameObject, or cs stays null and Restart fails.
        cs = GetComponent<Arrows>();
        HowToPlayPanel.SetActive(false);
        PausePanel.SetActive(false);
    }
    public void OpenTutorial() {
        HowToPlayPanel.SetActive(true);
        PausePanel.SetActive(false);
    }
    public void CloseTutorial() {
        HowToPlayPanel.SetActive(false);
        PausePanel.SetActive(true);
    }
    public void Continue() { //close pause menu
        PausePanel.SetActive(false); 
        Time.timeScale = 1;
    }
    public void Pause() { //pause game
        PausePanel.SetActive(true);
        // With timeScale at 0, deltaTime is 0, so the Arrows and bot timers stop and Arrows stops
        // reading keys.
        Time.timeScale = 0;
    }
    public void MainMenu() { //load main menu scene
        SceneManager.LoadScene(0);
        // timeScale carries over between scenes, so without this reset the loaded scene would
        // start frozen.
        Time.timeScale = 1;
    }
    public void NormalLevel() { //load second scene
        SceneManager.LoadScene(2);
        Time.timeScale = 1;
    }
    public void HardLevel() { //load third scene
        SceneManager.LoadScene(3);
        Time.timeScale = 1;
    }
    public void Restart() {
        // Restart works only after a loss.
        if(cs.YouLoose == 1)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            Time.timeScale = 1;
        }
    }
    public void Update() {
        // GetKey is true while R is held, so the scene reloads on every frame the key stays down.
        if(Input.GetKey(KeyCode.R)){
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            Time.timeScale = 1;
        }
    }
}
