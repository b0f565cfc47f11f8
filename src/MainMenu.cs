/*
 * Main menu buttons: Play swaps this menu for the house canvas, and the options and achievements
 * panels open from it.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject houseCanvas;
    [SerializeField]
    private GameObject gardenCanvas;
    [SerializeField]
    private GameObject optionsMenu;
    [SerializeField]
    private GameObject achievementsMenu;
    [SerializeField]
    private GameObject optionsButton;
    public void Play()
    {
        houseCanvas.SetActive(true);
        this.gameObject.SetActive(false);
        
    }

    public void ShowOptionsMenu()
    {
        optionsMenu.SetActive(true);
    }

    public void ShowAchievements()
    {
        // With no achievements panel assigned, the menu stays visible and only a log line is
        // written.
        if(achievementsMenu!=null){
            achievementsMenu.SetActive(true);
            this.gameObject.SetActive(false);
        }else{
            Debug.Log("No achievements menu");
        }
    }
}
