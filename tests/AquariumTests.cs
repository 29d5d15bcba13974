using UnityEngine;
using Xunit;

// The aquarium from the lounge, as a new guest taps it: the aquarium screen and its list of aquariums,
// buying the locked one for gold and upgrading the main one (what the server stand-in then holds).
public class AquariumTests : SessionTest
{
    const string LOUNGE = "/UI2_UIManager/MainLoungeView/view/";
    const string VIEW = "/UI2_UIManager/Aquarium/view/";
    const string CELL = "/UI2_UIManager/AQUARIUMLIST/view/dragPanel/Grid/aquariumLine/cell/";

    /// <summary>
    /// Finds one aquarium by ID in the current account's server-side list, so it is only usable
    /// after a guest has joined.
    /// </summary>
    GameServer.Aquariums.Aquarium Kept(int id) { return GameServer.Aquariums.Of(GameMgr.Instance.Player.AccID).Find(k => k.ID == id); }

    void OpenMyAquarium(string nickname)
    {
        Assert.True(GameSession.JoinAsGuest(nickname), "login " + Application.loadedLevelName);
        // A tap sent before the lounge is active could miss its button, hence this wait.
        Assert.True(GameSession.RunUntil(() => UI2_UIManager.Instance.GetUIController(UI2_ViewCode.MainLoungeView).IsActiveAble), "lounge");
        GameSession.Tap(LOUNGE + "btnAquarium");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "labelAquariumName") == "바다 수족관"));
    }

    [Fact]
    public void TheAquariumListOpensFromTheLoungeWithTheLockedAquariumForSale()
    {
        OpenMyAquarium("수조가");
        // No fish kept, out of the main aquarium's capacity of 5.
        Assert.Equal("0 [000000]/ 5[-]", GameSession.Label(VIEW + "labelCount"));
        GameSession.Tap(VIEW + "btnAquariumList");
        Assert.True(GameSession.RunUntil(() => GameSession.Label(CELL + "_lbName") == "산호 수족관"));
        Assert.Equal("500", GameSession.Label(CELL + "_lbPrice"));
        // The lock object still shown marks the second aquarium as not yet bought.
        Assert.NotNull(GameObject.Find(CELL + "_lockObj"));
    }

    [Fact]
    public void TheLockedAquariumIsBoughtForGoldAndStaysBought()
    {
        OpenMyAquarium("수조나");
        GameSession.Tap(VIEW + "btnAquariumList");
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CELL + "_lockObj") != null));
        GameSession.Tap(CELL + "_btnSelect");
        // A server state of 0 means unlocked; also waiting for no pending requests lets the client
        // apply the answer before the checks that follow.
        Assert.True(GameSession.RunUntil(() => Kept(2).State == 0 && RequestAsync.ReqCount == 0));
        // The list cell is redrawn only after the answer, so the lock object's removal needs its
        // own wait.
        Assert.True(GameSession.RunUntil(() => GameObject.Find(CELL + "_lockObj") == null));
        // The gold left after paying the 500 that the list showed as the price.
        Assert.Equal("500", GameSession.Label(VIEW + "topView/labelGold"));
        Assert.Equal(0, GameMgr.Instance.Aquarium.FindMyAquariumInfoByID(2).State);
    }

    [Fact]
    public void TheMainAquariumIsUpgradedForGold()
    {
        OpenMyAquarium("수조다");
        GameSession.Tap(VIEW + "btnExpand");
        Assert.True(GameSession.RunUntil(() => GameObject.Find("/GameMgr/PopupLayer80/POPUP_TWO_PRICE/mainBtn") != null));
        GameSession.Tap("/GameMgr/PopupLayer80/POPUP_TWO_PRICE/mainBtn");
        // The server's upgrade count is checked first; the gold label follows once the client
        // applies the answer.
        Assert.True(GameSession.RunUntil(() => Kept(GameServer.Aquariums.MAIN).Upgrades == 1));
        Assert.True(GameSession.RunUntil(() => GameSession.Label(VIEW + "topView/labelGold") == "900"));
        // One upgrade takes the capacity from the 5 in the count label to 7.
        Assert.Equal(7, GameMgr.Instance.Aquarium.FindMyAquariumInfoByID(GameServer.Aquariums.MAIN).MaxCapacity);
    }
}
