/*
 * Shows a smoothed frame rate every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    float fps = 0.0f;
    public Text DisplayText;

    void Update()
    {
        // An exponential average that weights each new frame by 0.1: 0.02 with a 0.03 frame
        // becomes 0.021, about 47.6 FPS.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        fps = 1.0f / deltaTime;
        DisplayText.GetComponent<Text>().text = "Current FPS is : " + fps;
    }
}
