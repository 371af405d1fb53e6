/*
 * Draws a full-screen texture whose alpha moves toward 1 or 0 on each GUI call. BeginFade sets the
 * direction and returns the speed, so callers can time the fade. It starts at alpha 1 and fades
 * in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fading : MonoBehaviour
{
    public Texture2D fadeOutTexture;
    public float fadeSpeed;

    private int drawDepth = -1000;
    private float alpha = 1f;
    private int fadeDir = -1;


    void OnGUI()
    {
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeSpeed;
    }


    void Awake()
    {
        BeginFade(-1);
    }

}
