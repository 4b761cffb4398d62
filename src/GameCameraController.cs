using UnityEngine;

/// <summary>The battle camera: mainCameraTrans is the camera itself, cameraShake shakes it.</summary>
public class GameCameraController : MonoBehaviour
{
    public static GameCameraController INSTANCE;
    public Transform mainCameraTrans;
    public CameraShakeEffect cameraShake;

    void Awake()
    {
        INSTANCE = this;
    }
}
