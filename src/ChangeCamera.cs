/*
 * Lowers the assigned camera's near clip plane by 0.01, 0.3 seconds after each Awake, including
 * House's direct calls.
 */
using UnityEngine;

public class ChangeCamera : MonoBehaviour
{
    [SerializeField]
    private Camera thisCamera;
    
    public void Awake()
    {
        Debug.Log("changing");
        Invoke("changeCameraSettings", 0.3f);
    }

    void changeCameraSettings()
    {
        thisCamera.nearClipPlane -= 0.01f;
    }
}
