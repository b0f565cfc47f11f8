/*
 * Drives the house view. CambiarPared cycles an Animator's Pared value through walls 1 to 4 and
 * locks the buttons for half a second each time. The two exit methods play a fade and, one second
 * later, refill the player's steps. They then place the player on one of two garden tiles and swap
 * the house canvas for the garden canvas.
 */
using UnityEngine;

public class House : MonoBehaviour
{
    public GameObject[] items;
    [SerializeField]
    private GameObject gardenCanvas;
    [SerializeField]
    private ChangeCamera changeCamScript;
    [SerializeField]
    private GameObject houseCanvas;

    [SerializeField]
    private PlayerScript player;

    [SerializeField]
    private GameObject playerPos;
    public Animator fade;
    private Animator anim;
    public int paredActual = 1;
    private bool botonDesactivado;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void CambiarPared(bool _derecha)
    {
        if (!botonDesactivado)
        {
            botonDesactivado = true;
            if (_derecha)
            {
                // Right wraps from 4 to 1 and left wraps from 1 to 4, so going right from wall 4
                // gives wall 1.
                if (paredActual < 4)
                {
                    paredActual += 1;
                }
                else
                {
                    paredActual = 1;
                }
            }
            else
            {
                if (paredActual > 1)
                {
                    paredActual -= 1;

                }
                else
                {
                    paredActual = 4;
                }
            }
            anim.SetInteger("Pared", paredActual);
            // Clears botonDesactivado after 0.5 s; calls made before then are ignored.
            Invoke("ActivarBotones", .5f);
        }
    }

    void ActivarBotones()
    {
        botonDesactivado = false;
    }

    public void goOutside(){        
        fade.gameObject.SetActive(true);
        fade.SetBool("In", true);
        Invoke("GoOutsideDelay", 1f);
    }

    void GoOutsideDelay()
    {
        player.goOutside();
        gardenCanvas.SetActive(true);
        playerPos.transform.position = new Vector3(6,0,6);
        houseCanvas.SetActive(false);
        // Calling Awake directly reruns the delayed near clip plane change on the camera.
        changeCamScript.Awake();

    }

    public void goOutsideBack(){        
        fade.gameObject.SetActive(true);
        fade.SetBool("In", true);
        Invoke("GoOutsideBackDelay", 1f);
    }

    void GoOutsideBackDelay()
    {
        player.silouette.SetActive(true);
        player.goOutside();
        gardenCanvas.SetActive(true);
        // The back exit lands at (6, 0, 14) instead of (6, 0, 6) and also shows the silhouette.
        playerPos.transform.position = new Vector3(6,0,14);
        houseCanvas.SetActive(false);
        changeCamScript.Awake();
    }
}
