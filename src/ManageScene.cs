using UnityEngine;

/// <summary>
/// Shows the end of the game for GameManager: zooms the player's camera out, hides the player's
/// screen and shows the win or lose screen.
/// </summary>
public class ManageScene : MonoBehaviour {

    public Camera playerCamera;
    public GameObject playerScreen;
    public GameObject winScreen;
    public GameObject loseScreen;

    /// <summary>
    /// Back to the unzoomed field of view.
    /// </summary>
    public void zoomOut()
    {
        playerCamera.fieldOfView = 60;
    }

    public void playerScreenOff()
    {
        playerScreen.SetActive(false);
    }

    public void gameWin()
    {
        winScreen.SetActive(true);
    }

    public void gameOver()
    {
        loseScreen.SetActive(true);
    }
}
