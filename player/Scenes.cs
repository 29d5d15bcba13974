using System;
using System.Collections.Generic;
using UnityEngine;

// The scenes of the game's build list, each as the root objects that the editor's scene held, made
// with the game's own components (their serialized fields wired as placeholders) and the values
// that the editor had set on them.
public static class Scenes
{
    public static readonly string[] Names = { "Boot", "Logo", GameMgr.LOGIN_SCENE, GameMgr.LOUNGE_SCENE };

    static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>
    {
        { "Boot", () => { Root<GameMgr>().Database.COMMONDATA = "commondata.assetbundle"; Root<CIViewController>(); } },
        { "Logo", () => Root<ShowLogo>() },
        { GameMgr.LOGIN_SCENE, () => { } },
    };

    static T Root<T>() where T : Component
    {
        return GameObject.Placeholder(typeof(T).Name, false).AddComponent<T>();
    }

    public static bool Build(string name)
    {
        Action build;
        if (!s_scenes.TryGetValue(name, out build)) return false;
        build();
        return true;
    }

    public static void Boot()
    {
        PlayerLoop.SceneNames = Names;
        PlayerLoop.SceneBuilder = Build;
        Application.LoadLevel(Names[0]);
        PlayerLoop.Frame();
    }
}
