/*
 * Loads the scene named "outside" from either goOutside1 or goOutside2; Start, MoveRight and
 * MoveLeft contain no code.
 */
using UnityEngine;

public class HouseScript : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    void MoveRight() {

    }

    void MoveLeft() {

    }

    void goOutside1() {
        UnityEngine.SceneManagement.SceneManager.LoadScene("outside");
    }

    void goOutside2() {
        UnityEngine.SceneManagement.SceneManager.LoadScene("outside");
    }
}
