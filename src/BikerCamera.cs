/*
 * Keeps the CameraRoot object 3 units behind this bike in z and follows its x smoothly with
 * SmoothDamp over about 0.2 s.
 */
using UnityEngine;

public class BikerCamera : MonoBehaviour
{
    
    Transform CameraPivot;
    float cameraSeek;
    float targetCameraSeek;
    float xVelocity;
    float smoothCameraTime = 0.2f;
    void Start()
    {
        CameraPivot = GameObject.Find("CameraRoot").transform;
        CameraPivot.position = new Vector3(transform.position.x, 0, transform.position.z-3);
    }

    void LateUpdate()
    {
        
        Vector3 p = CameraPivot.position;
        targetCameraSeek = transform.position.x;

        cameraSeek = Mathf.SmoothDamp(cameraSeek, targetCameraSeek, ref xVelocity, smoothCameraTime);

        // Rounded down to hundredths: 1.237 gives 1.23 and -0.015 gives -0.02.
        p.x = Mathf.FloorToInt(cameraSeek*100) / 100.0f;

        p.z= transform.position.z - 3;        
        CameraPivot.position = p;

    }


}
