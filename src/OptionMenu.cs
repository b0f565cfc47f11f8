/*
 * In-game options panel: Resume just hides it, while Exit hides both game canvases and this panel
 * and shows the main menu again.
 */
using UnityEngine;

public class OptionMenu : MonoBehaviour
{
    public static bool firstTime=true;
    [SerializeField]
    private GameObject houseCanvas;
    [SerializeField]
    private GameObject gardenCanvas;
    [SerializeField]
    private GameObject mainMenu;

    public void Resume()
    {
        this.gameObject.SetActive(false);
    }

    public void Exit()
    {
        houseCanvas.SetActive(false);
        gardenCanvas.SetActive(false);
        mainMenu.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
