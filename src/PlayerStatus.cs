/*
 * Tracks whether the player is in stealth or alert and shows the matching one of two images each
 * frame. The player starts alert, and setStealth and setAlert flip the flag.
 */
using UnityEngine;
using ConsoliDLL.Lib;

public class PlayerStatus : MonoBehaviour
{

    bool StealthBool = false;
    GameObject alertImage;
    GameObject stealthImage;

    // Use this for initialization
    void Start()
    {
        // GameObject.Find only returns active objects, so both images must be active when Start
        // runs.
        alertImage = GameObject.Find("PlayerIsAlertImage");
        stealthImage = GameObject.Find("PlayerIsStealthImage");
        alertImage.SetActive(true);
        stealthImage.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (StealthBool)
        {
            alertImage.SetActive(false);
            stealthImage.SetActive(true);
        }
        else
        {
            alertImage.SetActive(true);
            stealthImage.SetActive(false);
        }
    }

    public bool getStealth()
    {
        return StealthBool;
    }

    public void setStealth()
    {
        StealthBool = true;
    }

    public void setAlert()
    {
        StealthBool = false;
    }
}
