/*
 * Starts a camera shake through the shared game camera controller on start.
 */
using UnityEngine;

public class CameraFall : MonoBehaviour
{
	private void Start()
	{
		GameCameraController.INSTANCE.cameraShake.StartShake(2f, 2f, 2f, 2f);
	}

	private void Update()
	{
	}
}
