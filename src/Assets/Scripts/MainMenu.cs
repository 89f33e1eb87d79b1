/*
 * Menu buttons show or hide the authors panel, load scenes by build index 1 to 3, and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField] public GameObject Authors;
    public void OpenAuthors() {
        Authors.SetActive(true);
    }
    public void CloseAuthors() {
        Authors.SetActive(false);
    }
    public void EasyLevel() { //load first scene
        SceneManager.LoadScene(1);
    }
    public void NormalLevel() { //load second scene
        SceneManager.LoadScene(2);
    }
    public void HardLevel() { //load third scene
        SceneManager.LoadScene(3);
    }
    public void Quit() { //exit game
        // This has no effect inside the Unity editor.
        Application.Quit();
    }
}
