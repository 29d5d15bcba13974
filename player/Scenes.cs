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
        { "Boot", () => { Root<GameMgr>().Database.COMMONDATA = "commondata.assetbundle"; Root<CIViewController>(); Root<SYSMgr_Audio>(); } },
        { "Logo", () => Root<ShowLogo>() },
        { GameMgr.LOGIN_SCENE, () => { Root<UI2_UIManager>(); Root<LoginSceneController>().PatchServer = "file://" + Application.dataPath + "/Resources/PatchIndex"; } },
        { GameMgr.LOUNGE_SCENE, () => { Lounge(Root<UI2_UIManager>()); Root<MainLoungeSceneController>(); } },
    };

    static T Root<T>() where T : Component
    {
        return GameObject.Placeholder(typeof(T).Name, false).AddComponent<T>();
    }

    // The lounge's screen as the scene holds it, with its four rank reward buttons (VS, stage, racing, world raid)
    // and its eight event buttons (catch, gold, clean, sale, exp, cash, cash2, shop).
    static void Lounge(UI2_UIManager ui)
    {
        GameObject view = GameObject.Placeholder(UI2_ViewCode.MainLoungeView.ToString(), false);
        view.transform.SetParent(ui.transform, false);
        UI2_MainLoungeView lounge = view.AddComponent<UI2_MainLoungeViewController>().GetComponentsInChildren<UI2_MainLoungeView>(true)[0];
        lounge.BtnRankRewardList = Children(lounge.GridRankReward.transform, "btnRankReward", 4);
        lounge._eventList = Children(lounge._eventGrid.transform, "btnEvent", 8);
    }

    static GameObject[] Children(Transform parent, string name, int count)
    {
        GameObject[] children = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            children[i] = GameObject.Placeholder(name + i, false);
            children[i].transform.SetParent(parent, false);
        }
        return children;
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
