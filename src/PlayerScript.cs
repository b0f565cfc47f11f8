/*
 * Runs the player each frame while controllable. Space zooms the child camera out, arrow keys call
 * GardenMoveScript, and a timer lerps the player toward the target set by AnimateToNextPos. The
 * lerped flag tells GardenMoveScript when the next move may start. Update also shows the carried
 * sphere, triggers game over once when steps reach zero, and mirrors the remaining steps on a
 * slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    public GameObject playerPos;
    [SerializeField]
    public PauseButton pb;
    public GameObject silouette;
    public SpriteRenderer thisSpriteRenderer;
    [SerializeField]
    private Camera childCamera;
    [SerializeField]
    private GameObject charSphere;

    [SerializeField]
    private SoundMovement sound;
    private Vector3 nextPosition;
    private Vector3 oldPosition;
    public Sphere carry;
    public Animator playerAnimator;
    public Tile currentTile;

    public bool controllable = true;
    public bool lerped;
    public Prueba lightScript;

    public int maxSteps = 8;
    public int currentStepsAvailable = 8;
    public Slider stepSlider;

    [SerializeField]
    private GardenMoveScript gardenMovement;

    private float timer = 1f;
    private float maxTime = 1f;
    private bool gameOver;

    // Update is called once per frame
    void Update()
    {
        if(controllable){
            // Size changes by 0.1 per frame, growing toward 6 while Space is held and shrinking
            // back toward 3 otherwise.
            if(Input.GetKey(KeyCode.Space) && childCamera.orthographicSize < 6f){
                childCamera.orthographicSize += .1f;
            }else if(!Input.GetKey(KeyCode.Space) && childCamera.orthographicSize > 3.0f){
                childCamera.orthographicSize -= .1f;
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                gardenMovement.MoveUpLeft();
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                gardenMovement.MoveDownRight();
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                gardenMovement.MoveUpRight();
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                gardenMovement.MoveDownLeft();
            }
            if(carry != null){
                charSphere.SetActive(true);
            } else {
                charSphere.SetActive(false);
            }

            Debug.Log(currentStepsAvailable);
            if (lerped)
            {
                playerAnimator.Play("Idle");
            }
            // gameOver keeps this from firing twice; setting controllable false also stops all
            // later Update work, including the lerp.
            if (currentStepsAvailable == 0 && gameOver == false)
            {
                silouette.SetActive(false);
                sound.SonidoMuerto();
                pb.GameOver();
                controllable = false;
                gameOver = true;
            }
            // timer starts equal to maxTime, so lerped is true from the first frame; after
            // AnimateToNextPos(0.25, p) it takes about 0.25 s of frames to reach p.
            if (timer / maxTime < 1)
            {
                timer += Time.deltaTime;
                playerPos.transform.position = lerpPos();
                lerped = false;
            }else {
                lerped = true;
            }
            // The float cast avoids integer division: 3 of 8 steps gives 0.375, not 0.
            stepSlider.value = (float)currentStepsAvailable/maxSteps;
            
        }
        
    }

    Vector3 lerpPos()
    {
        return Vector3.Lerp(oldPosition, nextPosition, timer / maxTime);
    }

    public void AnimateToNextPos(float maxTime, Vector3 nextPosition)
    {
        // Resetting timer to 0 restarts the lerp from the current position, so a call mid-walk
        // begins a new walk from wherever the player is.
        timer = 0;
        this.maxTime = maxTime;
        oldPosition = playerPos.transform.position;
        this.nextPosition = nextPosition;

    }

    public void goOutside(){
        // Refills steps on return to the garden; maxSteps may have grown from delivered spheres.
        currentStepsAvailable = maxSteps;
    }

    /// <summary>
    /// Returns true only when the first collider the ray hits is tagged House.
    /// </summary>
    bool isPlayerBehindHouse()
    {
        RaycastHit hit;
        Ray ray = new Ray(childCamera.transform.position, playerPos.transform.position);
        Debug.DrawRay(childCamera.transform.position, playerPos.transform.position);
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.transform.tag.Equals("House"))
            {
                return true;
            }
        }
        return false;
    }
}
