using System;
using UnityEngine;

/// <summary>
/// Scene pieces that the tests add to a level built by the example's Level.
/// </summary>
static class Scenes
{
    public static Counter LevelCounter => GameObject.Find("Counter").GetComponent<Counter>();
    public static ManageScene Screens => GameObject.Find("ManageScene").GetComponent<ManageScene>();
    public static GameObject Player => GameObject.Find("Player");

    /// <summary>
    /// True once the lose screen is up: the loss sequence takes 1 + 2 + 1.25 s.
    /// </summary>
    public static bool LostAfterSequence()
    {
        Engine.Run(4.5f);
        return Screens.loseScreen.activeSelf;
    }

    public static GameObject At(string name, Vector3 position, params Type[] components)
    {
        GameObject g = new GameObject(name);
        g.transform.position = position;
        foreach (Type t in components)
        {
            g.AddComponent(t);
        }
        return g;
    }

    /// <summary>
    /// A trigger sphere of radius 0.5 with the given location script.
    /// </summary>
    public static GameObject Trigger<T>(Vector3 position) where T : Component
    {
        GameObject g = At(typeof(T).Name, position, typeof(T));
        g.AddComponent<SphereCollider>().isTrigger = true;
        return g;
    }

    /// <summary>
    /// A prefab: an inactive object that Instantiate clones.
    /// </summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject g = At(name, Vector3.zero, components);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// A person whose collider sits on a "Body" child, as the location triggers expect.
    /// </summary>
    public static GameObject Person(string name, Vector3 position, params Type[] components)
    {
        GameObject g = At(name, position, components);
        Level.Child("Body", g).AddComponent<SphereCollider>();
        return g;
    }

    public static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int frames = (int)(seconds / Time.deltaTime); frames > 0 && !done(); frames--)
        {
            Engine.Run(Time.deltaTime);
        }
        return done();
    }
}
