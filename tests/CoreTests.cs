/*
 * Each test runs against a freshly booted game: xUnit makes a new instance per test, so the
 * constructor boots the scenes and runs the player loop before every test, and Dispose clears the
 * popup index list, resets the loop and turns verbose logging back on after it. The tests then
 * read the loaded database and texts, drive the scene loader through a load, check code packing,
 * close a popup, and check item sorting and measure text.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// The core hub as the start joins it: boot, data and texts from data/, scene loading, popups.
public class CoreTests : IDisposable
{
    public CoreTests()
    {
        Debug.Verbose = false;
        Scenes.Boot();
        // Two seconds of loop let the boot reach the login scene, which the first test asserts.
        PlayerLoop.Run(2f);
    }

    public void Dispose()
    {
        // The index list is static, so a popup left open here would carry into the next test.
        UI_PopupMgr.IndexList.Clear();
        PlayerLoop.Reset();
        Debug.Verbose = true;
    }

    [Fact]
    public void StartLoadsDataAndTextsAndMovesOnToTheLoginScene()
    {
        Assert.True(GameMgr.Instance.Database.IsLoad);
        TextData notice = GameMgr.Instance.Database.FindData<TextData>(Myutility.ConvertStrCodeToIntCode("PK1316"));
        Assert.Equal("알림", notice.GetAttribute(TextData.eStr.Text1));
        Assert.Equal("네트워크 연결이 원활하지 않습니다.", SYSMgr_Localize.GetText(1137));
        Assert.Equal(string.Empty, SYSMgr_Localize.GetText(9999));

        Assert.Equal(GameMgr.LOGIN_SCENE, Application.loadedLevelName);
        Assert.Null(UnityEngine.Object.FindObjectOfType<ShowLogo>());
        Assert.Equal(1f, GameMgr.Instance.Sceneloader.Progress);
    }

    [Fact]
    public void SceneLoaderWaitsForTheSceneToLetGoAndToSetItselfUp()
    {
        ShowLogo leaving = new GameObject("Leaving").AddComponent<ShowLogo>();
        Sceneloader loader = GameMgr.Instance.Sceneloader;
        // The load runs as a coroutine on GameMgr; progress holds at 0.9 until CompleteInitialize
        // is called, here by hand.
        GameMgr.Instance.StartCoroutine(loader.LoadScene("Logo", true));
        PlayerLoop.Run(0.5f);

        // A destroyed Unity object converts to false, so the old scene's object is gone.
        Assert.False(leaving);
        Assert.Equal("Logo", Application.loadedLevelName);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ShowLogo>());
        Assert.Equal(0.9f, loader.Progress);
        loader.CompleteInitialize();
        PlayerLoop.Run(0.1f);
        Assert.Equal(1f, loader.Progress);
        Assert.True(GameMgr.Instance);
    }

    [Fact]
    public void CodesPackMainAndSubCodeAndReadBackAsLetters()
    {
        // Main code 112 and sub code 3 pack into one int that reads back both ways and equals
        // "HA003".
        int code = Myutility.ConvertCodeToInt(112, 3);
        Assert.Equal(112, Myutility.GetMainCodeIndexByCode(code));
        Assert.Equal(3, Myutility.GetSubCodeIndexByCode(code));
        Assert.Equal(code, Myutility.ConvertStrCodeToIntCode("HA003"));
        Assert.Equal("HA003", Myutility.ConvetIntCodeToStrCode(code));
        Assert.Equal("CA-001", Myutility.GetResourceName("CA", 1));
    }

    [Fact]
    public void OneButtonPopupShowsItsTextAndRunsItsCallbackOnOk()
    {
        bool confirmed = false;
        UI_PopupMgr.CreatePopup("Error", SYSMgr_Localize.GetText(1137), () => confirmed = true);
        GameObject popup = GameObject.Find("/GameMgr/PopupLayer80/POPUP_ONE(Clone)_0");
        Assert.Equal("네트워크 연결이 원활하지 않습니다.", popup.GetComponent<UI2_OneButtonPopupView>().transform.Find("mainBodyLabel").GetComponent<UILabel>().text);

        UICamera.Tap(GameObject.Find("/GameMgr/PopupLayer80/POPUP_ONE(Clone)_0/mainBtn"));
        // The time lets the popup close and run its callback.
        PlayerLoop.Run(1.5f);
        Assert.True(confirmed);
        Assert.False(popup);
        Assert.Empty(UI_PopupMgr.IndexList);
    }

    [Fact]
    public void DefineSortsItemsByCodeAndWritesMeasures()
    {
        Assert.Equal(SYSMgr_Inventory.eItemType.USING, Define.SeparateItemTypeByItemcode(Myutility.ConvertCodeToInt(Define.MC_DATA_BAIT, 1)));
        Assert.Equal(SYSMgr_Inventory.eItemType.EQUIP, Define.SeparateItemTypeByItemcode(Myutility.ConvertCodeToInt(Define.MC_DATA_ROD, 1)));
        Assert.Equal(Define.MC_DATA_ROD, Define.GetPartsIndexByCode(Myutility.ConvertCodeToInt(Define.MC_DATA_ROD, 7)));
        // 5 stays in millimetres, 123 becomes 12.3cm, and 1500 becomes 1.500m with three decimals.
        Assert.Equal("5mm", Define.GetFishLengthText(5));
        Assert.Equal("12.3cm", Define.GetFishLengthText(123));
        Assert.Equal("1.500m", Define.GetFishLengthText(1500));
        Assert.Equal("2.500kg", Define.GetFishWeightText(2500));
    }
}
