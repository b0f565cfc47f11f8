using UnityEngine;

public class Sphere : MonoBehaviour
{
    public GameObject referenceHouseObject;
    public SpriteRenderer renderer;
    /// <summary>
    /// Stays true after pickup, so the item is never taken twice.
    /// </summary>
    public bool used;
    public bool isLastSphere;
    public int movementIncrease = 1;
    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        
    }
}
