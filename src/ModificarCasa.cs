/*
 * Polls player.maxSteps every frame; once it reaches 15, it swaps the second child's Image sprite,
 * then disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModificarCasa : MonoBehaviour
{
    public Sprite paredIluminada;
    [SerializeField] public PlayerScript player;
    void Update()
    {
        if (player.maxSteps >= 15)
        {
            transform.GetChild(1).gameObject.GetComponent<Image>().sprite = paredIluminada;
            // Disabling the component stops Update, so the sprite swap happens only once.
            this.enabled = false;
        }
    }
}
