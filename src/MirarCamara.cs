using UnityEngine;

public class MirarCamara : MonoBehaviour
{

    GameObject camara;
    // Start is called before the first frame update
    void Start()
    {
        camara = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        // Turns every frame so the object keeps facing the camera.
        gameObject.transform.LookAt(camara.transform.position);
    }
}
