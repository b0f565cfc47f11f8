using UnityEngine;

public class Gestor : MonoBehaviour
{
    public static Gestor gestor;
    public bool[] achievements;
    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so reads before it runs see null.
        gestor = this;
    }
}
