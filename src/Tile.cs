using UnityEngine;

public class Tile : MonoBehaviour
{
    public int orderInLayer;
    public Sphere hasAnItemAbove;
    public bool renderSilouette;
    public int moveCost = 1;
    // Start is called before the first frame update
    void Start()
    {
        // Overrides the inspector value with the first Sphere on itself or an active child, or
        // null if there is none.
        hasAnItemAbove = GetComponentInChildren<Sphere>();
    }

    
}
