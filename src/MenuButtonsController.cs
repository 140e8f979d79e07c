/*
 * Button handlers that hide the parent menu, quit the application, or load the StartScreen scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtonsController : MonoBehaviour
{
    public void ResumeGame()
    {
        transform.parent.gameObject.SetActive(false);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("StartScreen");
    }
}
