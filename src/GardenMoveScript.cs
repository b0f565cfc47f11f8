/*
 * Moves the player tile by tile across the garden. Each Move method raycasts to a neighbouring
 * tile, plays the walk animation and tells SoundMovement a step happened. SetCurrentTile uses the
 * hit tile's tag to block the move, step onto the tile or enter the house. defaultCase does the
 * move: it picks up an unused Sphere, charges the tile's cost and advances the post-processing.
 */
using UnityEngine;

public class GardenMoveScript : MonoBehaviour
{

    [SerializeField]
    private PlayerScript player;

    [SerializeField]
    private GameObject houseCanvas;

    [SerializeField]
    private GameObject gardenCanvas;

    [SerializeField]
    private GameObject playerPos;

    [SerializeField]
    private SoundMovement sound;

    private SpriteRenderer playerRenderer;

    //velocidad de caminar en esta escena
    private float walkSpeed = .25f; 
    // Start is called before the first frame update
    void Start()
    {
        playerRenderer = player.gameObject.GetComponent<SpriteRenderer>();
    }

    public void MoveUpRight()
    {
        SetCurrentTile(Vector3.right);
        // Every direction plays the "right" clip; flipX false keeps it facing right and true
        // mirrors it to face left.
        player.playerAnimator.Play("right");
        playerRenderer.flipX = false;
        sound.DarPaso();
    }

    public void MoveDownLeft()
    {
        SetCurrentTile(Vector3.left);
        player.playerAnimator.Play("right");
        playerRenderer.flipX = true;
        sound.DarPaso();
    }

    public void MoveUpLeft()
    {
        SetCurrentTile(Vector3.forward);        
        player.playerAnimator.Play("right");
        playerRenderer.flipX = true;
        sound.DarPaso();
    }

    public void MoveDownRight()
    {
        SetCurrentTile(Vector3.back);
        player.playerAnimator.Play("right");
        playerRenderer.flipX = false;
        sound.DarPaso();
    }

    void SetCurrentTile(Vector3 dir)
    {
        RaycastHit hit;
        // The ray starts one unit above the player and points diagonally down toward the
        // neighbour; for Vector3.right its direction is (1, -1, 0), and the first collider hit is
        // the target tile.
        Ray ray = new Ray(playerPos.transform.position+Vector3.up, dir + Vector3.down);
        if (Physics.Raycast(ray, out hit))
        {
            Tile tilescript = hit.transform.GetComponent<Tile>();
            if (tilescript != null)
            {
                switch (hit.transform.tag)
                {
                    // Obstacles give no move and no step cost, though the caller still plays the
                    // animation and step sound.
                    case "Obstacle":
                        break;

                    case "Door":
                        // Door moves pass isDoor true, so they cost no steps and skip the lerped
                        // and step checks below. A carried Sphere then reveals its house object,
                        // raises maxSteps by its movementIncrease and is destroyed.
                        defaultCase(hit, tilescript, true);
                        if (player.carry != null)
                        {

                        if(player.carry.referenceHouseObject != null){

                            
                        player.carry.referenceHouseObject.SetActive(true);
                        }
                        player.maxSteps += player.carry.movementIncrease;
                            Destroy(player.carry);
                            player.carry = null;
                        }
                        // With walkSpeed 0.25 this fires at 0.45 s, after the 0.25 s walk onto the
                        // door has ended.
                        Invoke("goInside", walkSpeed + .2f);
                        break;

                    default:
                        // A move is allowed only once the previous walk has finished and at least
                        // one step remains.
                        if (player.lerped && player.currentStepsAvailable>0)
                        {
                            defaultCase(hit, tilescript, false);
                        }
                        break;



                }
            }
            else
            {
                Debug.Log("TileScript = null");
            }
        }

    }

    /// <summary>
    /// A Sphere that is already used, or any Sphere while the hands are full, matches neither
    /// branch, so the player does not move; the silhouette is still updated.
    /// </summary>
    void defaultCase(RaycastHit hit, Tile tilescript,bool isDoor){
        Sphere sphere = tilescript.hasAnItemAbove;
            if (sphere != null && sphere.used == false && player.carry == null)
            {
                player.carry = sphere;
                sphere.renderer.enabled = false;
                sphere.used = true;
                player.AnimateToNextPos(walkSpeed, hit.transform.position);
                player.GetComponent<SpriteRenderer>().sortingOrder = tilescript.orderInLayer;
                if(!isDoor){
                    player.currentStepsAvailable -= tilescript.moveCost;
                }
                player.lightScript.Funcionar();
                if (sphere.isLastSphere){
                    player.controllable = false;
                    player.pb.Win();
                }
            }

            if (sphere == null)
            {
                player.AnimateToNextPos(walkSpeed, hit.transform.position);
                player.GetComponent<SpriteRenderer>().sortingOrder = tilescript.orderInLayer;
                if(!isDoor){
                    player.currentStepsAvailable -= tilescript.moveCost;
                }
                player.lightScript.Funcionar();
            }
            player.silouette.SetActive(tilescript.renderSilouette);
    }

    /// <summary>
    /// Calls the light script's OnDisable directly so the post-processing is reset before the
    /// garden is hidden.
    /// </summary>
    void goInside(){
        houseCanvas.SetActive(true);
        player.lightScript.OnDisable();
        gardenCanvas.SetActive(false);
    }
}
