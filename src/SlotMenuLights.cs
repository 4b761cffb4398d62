using UnityEngine;

/// <summary>
/// The machine's lights: odd and even lights take turns, switching speed times a second.
/// </summary>
public class SlotMenuLights : MonoBehaviour
{
    public GameObject[] lights = new GameObject[0];

    private float speed = 1.5f;
    private float timer = 0;

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    private void Update()
    {
        timer += Time.deltaTime * speed;
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].SetActive(((int)timer + i) % 2 == 0);
        }
    }
}
