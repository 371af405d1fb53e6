/*
 * Builds a level's objects in code once the scene is loaded. Load clears the scene, then creates
 * the managers, the fade, the sound clips, a HUD whose parts are children of one object, the
 * result screens wired into ManageScene, and the tagged player. AddGunMan has to come after Load,
 * because Load would destroy the gunman. It adds a gunman with his body, four gun models and a
 * separate trigger that marks where he goes. Child places every new object exactly on its parent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds what a level's scene file would hold, as Unity loads it.
/// </summary>
public static class Level
{
    /// <summary>
    /// Loads the scene and builds the game's own objects, the HUD and the player.
    /// </summary>
    public static void Load(string name)
    {
        // In this engine LoadScene destroys every existing object at once, so it has to run before
        // anything below is built.
        SceneManager.LoadScene(name);
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("Counter").AddComponent<Counter>();
        Fading fade = new GameObject("Fade").AddComponent<Fading>();
        fade.fadeSpeed = 0.8f;
        fade.fadeOutTexture = new Texture2D();

        AudioSounds sounds = new GameObject("Audio").AddComponent<AudioSounds>();
        sounds.RifleFire = new AudioClip { name = "RifleFire" };
        sounds.SniperFire = new AudioClip { name = "SniperFire" };
        sounds.SmgFire = new AudioClip { name = "SmgFire" };
        sounds.RocketFire = new AudioClip { name = "RocketFire" };
        sounds.MachineGunFire = new AudioClip { name = "MachineGunFire" };
        sounds.Pain = new AudioClip { name = "Pain" };
        sounds.Explosion = new AudioClip { name = "Explosion" };
        sounds.SlowMotionStart = new AudioClip { name = "SlowMotionStart" };

        GameObject hud = new GameObject("HUD");
        Child("PlayerBlood", hud).AddComponent<Image>().gameObject.AddComponent<PlayerBlood>();
        Child("PlayerIsAlertImage", hud).AddComponent<Image>();
        Child("PlayerIsStealthImage", hud).AddComponent<Image>();
        Child("PlayerStatus", hud).AddComponent<PlayerStatus>();
        Child("Health", hud).AddComponent<Image>().gameObject.AddComponent<Health>();
        Child("EnemyLeft", hud).AddComponent<Text>().gameObject.AddComponent<EnemyLeft>();
        GameObject fps = Child("FPS", hud);
        // The FPS display writes to the Text on its own object, which is the one Program reads
        // after finding FPS.
        fps.AddComponent<FPSDisplay>().DisplayText = fps.AddComponent<Text>();

        ManageScene manageScene = new GameObject("ManageScene").AddComponent<ManageScene>();
        manageScene.playerCamera = new GameObject("PlayerCamera").AddComponent<Camera>();
        // The sniper scope starts zoomed in.
        manageScene.playerCamera.fieldOfView = 20;
        // This is the whole HUD object, so turning the player screen off hides every HUD child at
        // once.
        manageScene.playerScreen = hud;
        manageScene.winScreen = new GameObject("WinScreen");
        // Both result screens start hidden, and Program stops as soon as either one is active.
        manageScene.winScreen.SetActive(false);
        manageScene.loseScreen = new GameObject("LoseScreen");
        manageScene.loseScreen.SetActive(false);

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<SphereCollider>().radius = 1;
        player.AddComponent<HealthOfPlayer>();
    }

    /// <summary>
    /// A gunman at start, with his four gun models, body and agent, sent to a TerroristLocation
    /// trigger at spot to fire at target.
    /// </summary>
    public static GunMan AddGunMan(GunMan.Gun gun, Vector3 start, Vector3 spot, GameObject target, string tag = "Enemy")
    {
        GameObject man = new GameObject("GunMan") { tag = tag };
        man.transform.position = start;
        man.AddComponent<NavMeshAgent>();
        man.AddComponent<Animator>();
        GameObject body = Child("Body", man);
        body.AddComponent<SphereCollider>();
        body.AddComponent<HealthOfHuman>();

        // This is a root object, not a child of the gunman, so the trigger stays at spot while he
        // walks. Both spheres have the default radius 0.5, so they overlap once his body is less
        // than 1 unit from spot.
        GameObject position = new GameObject("AssassinPosition");
        position.transform.position = spot;
        position.AddComponent<SphereCollider>().isTrigger = true;
        position.AddComponent<TerroristLocation>();

        GunMan gunMan = man.AddComponent<GunMan>();
        gunMan.gun = gun;
        gunMan.RifleGunGO = GunModel("Rifle", man);
        gunMan.SniperGunGO = GunModel("Sniper", man);
        gunMan.RPGGunGO = GunModel("RPG", man);
        gunMan.SMGGunGO = GunModel("SMG", man);
        gunMan.AssassinPosition = position;
        gunMan.AssassinTarget = target;
        return gunMan;
    }

    static GameObject GunModel(string name, GameObject man)
    {
        GameObject model = Child(name, man);
        GameObject flash = Child("MuzzleFlash", model);
        flash.AddComponent<MeshRenderer>().enabled = false;
        Child("LookAtGameobject", flash);
        return model;
    }

    public static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // Setting parent keeps the world position. A new child at the origin under a parent at
        // (25, 0, 0) therefore first gets localPosition (-25, 0, 0), and the next line moves it
        // onto the parent.
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }
}
