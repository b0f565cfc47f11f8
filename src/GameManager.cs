using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Nothing in this class reads or fills this array.
    /// </summary>
    public GameObject[] items;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
