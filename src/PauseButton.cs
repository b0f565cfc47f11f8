/*
 * Holds the in-game overlay actions: showing the pause menu, the game over and win images,
 * reloading the active scene and quitting.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{

    [SerializeField]
    private GameObject pauseMenuButton;
    [SerializeField]
    private GameObject MainMenu;
    [SerializeField]
    private GameObject inGamePauseMenu; 
    [SerializeField]
    private GameObject GameOverImage;
    [SerializeField]
    private GameObject winImage;

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the pause button shows exactly while the main menu is inactive.
        pauseMenuButton.SetActive(!MainMenu.activeSelf);
    }

    public void showPauseButton()
    {
        inGamePauseMenu.SetActive(true);
    }

    public void GameOver()
    {
        GameOverImage.SetActive(true);
    }

    public void Win(){
        winImage.SetActive(true);
    }

    public void reloadScene()
    {
        // Reloading by name restarts the scene, so all runtime state is rebuilt.
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void exitGame(){
        Application.Quit();
    }
}
