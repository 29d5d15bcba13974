using System;
using System.Collections.Generic;
using UnityEngine;

// The scenes of the game's build list, each as the root objects that the editor's scene held, made
// with the game's own components (their serialized fields wired as placeholders) and the values
// that the editor had set on them.
public static class Scenes
{
    /// <summary>
    /// The build list in order. Boot loads Names[0].
    /// </summary>
    public static readonly string[] Names = { "Boot", "Logo", GameMgr.LOGIN_SCENE, GameMgr.LOUNGE_SCENE };

    /// <summary>
    /// Each entry makes one scene's root objects when Build runs it. Boot's GameMgr wirings run
    /// innermost first (tutorial, network window, level-up, achievement, notice, licence), and each
    /// returns the same GameMgr for the next.
    /// </summary>
    static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>
    {
        { "Boot", () => { LicenceUp(Notice(AchievementDone(LevelUp(NetworkWindow(TutorialBlocks(Root<GameMgr>())))))).Database.COMMONDATA = "commondata.assetbundle"; Root<CIViewController>(); Root<SYSMgr_Audio>(); } },
        { "Logo", () => Root<ShowLogo>() },
        { GameMgr.LOGIN_SCENE, () => { Root<UI2_UIManager>(); Root<LoginSceneController>().PatchServer = "file://" + Application.dataPath + "/Resources/PatchIndex"; } },
        { GameMgr.LOUNGE_SCENE, () => { Lounge(Root<UI2_UIManager>()); CharacterSelect(Root<MainLoungeSceneController>()); } },
        { MainLoungeSceneController.RACING_SCENE, () => { Root<UI2_UIManager>(); YachtClips(Root<RacingSceneController>().c_PlayerYacht); } },   // the race: yacht, camera, map, shark and play view wired
        { MainLoungeSceneController.FISHING_SCENE, () => { BattleScreens(Root<UI2_UIManager>()); Fishing(); } },   // the fishing battle
        { MainLoungeSceneController.TREASURE_SCENE, () => { TreasureUI(Root<UI2_UIManager>()); TreasureMode(); } },   // the treasure map mode
    };

    /// <summary>
    /// A new root object named after the component's type, holding only that component.
    /// </summary>
    static T Root<T>() where T : Component
    {
        return GameObject.Placeholder(typeof(T).Name, false).AddComponent<T>();
    }

    // The level-up view (on GameMgr, wired once): its three reward cells.
    static GameMgr LevelUp(GameMgr gm)
    {
        // GetComponentsInChildren(true) also counts inactive views. If the controller holds no
        // UI2_LevelUpView, [0] throws.
        UI2_LevelUpView view = gm.LevelUpViewController.GetComponentsInChildren<UI2_LevelUpView>(true)[0];
        Field(view, "m_rewardList", new[] { Reward(view.transform, "reward0"), Reward(view.transform, "reward1"), Reward(view.transform, "reward2") });
        return gm;
    }

    // The tutorial's blocks (on GameMgr, wired once; SYSMgr_Tutorial finds them by their numbers): each its talk, do and complete
    // parts; a lesson without a talk (the note lessons) waits, the game's time stopped, for a tap on its block's talk part.
    static GameMgr TutorialBlocks(GameMgr gm)
    {
        Transform blocks = ((GameObject)Get(gm.Tutorial, "m_tutorialBlock")).transform;
        // The blocks are named "1" to "18"; there is no block "0".
        for (int i = 1; i <= 18; i++)
        {
            Transform block = Part<Transform>(blocks, i.ToString());
            GameObject talk = Part<Transform>(block, "talk").gameObject;
            // Any block's talk part sends TalkComplete to the tutorial. The clicked object passed
            // in is not used.
            UIEventListener.Get(talk).onClick = g => gm.Tutorial.SendMessage("TalkComplete");
            block.gameObject.AddComponent<UIObjectSelect>().Init(talk, Part<Transform>(block, "do").gameObject, Part<Transform>(block, "complete").gameObject);
        }
        return gm;
    }

    // The network wait window (on GameMgr, wired once): shown while a request waits for its answer.
    static GameMgr NetworkWindow(GameMgr gm)
    {
        // Part reuses a child and a component that already exist, so running this again adds
        // nothing.
        Part<UINetworkWindow>(gm.transform, "NetworkWindow");
        return gm;
    }

    // The lounge's screen as the scene holds it, with its four rank reward buttons (VS, stage, racing, world raid)
    // and its eight event buttons (catch, gold, clean, sale, exp, cash, cash2, shop).
    static void Lounge(UI2_UIManager ui)
    {
        GameObject view = GameObject.Placeholder(UI2_ViewCode.MainLoungeView.ToString(), false);
        view.transform.SetParent(ui.transform, false);
        UI2_MainLoungeView lounge = view.AddComponent<UI2_MainLoungeViewController>().GetComponentsInChildren<UI2_MainLoungeView>(true)[0];
        // Children always makes fresh objects, btnRankReward0 to 3. Their order is the one
        // LoungeAlerts pairs with DUEL, STAGE, RACE and WORLDRAID rewards, so this has to run
        // before LoungeAlerts.
        lounge.BtnRankRewardList = Children(lounge.GridRankReward.transform, "btnRankReward", 4);
        lounge._eventList = EventButtons(lounge._eventGrid);
        Myutility.SafeActive((Component)Get(view.GetComponent<UI2_MainLoungeViewController>(), "m_VSModeSelectController"), false);   // stands for the duel choice (DUAL_SELECT), which the game takes in its stead
        GameObject.Placeholder(UI2_ViewCode.LOUNGE_MENU.ToString(), false).AddComponent<UI2_LoungeMenuViewController>().transform.SetParent(ui.transform, false);   // the top bar's menu
        Part<UI2_OptionViewController>(ui.transform, UI2_ViewCode.OPTION.ToString());   // the menu's options screen
        Inventory(ui);
        CellTemplate<UI2_StageImageCellViewController>(Part<UI2_SingleModeViewController>(ui.transform, UI2_ViewCode.SingleMode.ToString()).GetComponentsInChildren<UI2_SingleModeView>(true)[0].DragPanel, "stageLine");   // the fishing stages
        Quest(ui);
        Missions(ui);
        LoungeAlerts(lounge);
        Aquarium(ui);
        FishBook(ui);
        RankAndRacing(ui);
        Friend(ui);
        Guild(ui);
        MailBox(ui);
        InView(Part<UI2_ChattingViewController>(ui.transform, UI2_ViewCode.CHATTING_2.ToString()), "m_btnClose", "m_input", "m_labelChat");   // the top bar's chat
        InView(Part<UI2_DuelChoiceViewController>(ui.transform, UI2_ViewCode.DUAL_SELECT.ToString()), "m_btnClose", "m_btnVSMode", "m_btnChampionShip");   // the lounge's duel choice
        Part<UI2_SharePopupViewController>(ui.transform, UI2_ViewCode.ShareList.ToString());   // the lounge's share popup
        // The cash charge screen belongs to GameMgr while the lounge may be built again.
        // CashCharge's template check keeps it from being wired twice.
        CashCharge(GameMgr.Instance.CashCharageViewController);
        Shop(ui);
        Lotto(ui);
        Part<UI2_VIPViewController>(ui.transform, UI2_ViewCode.VIP.ToString());   // the top bar's VIP popup
        TreasureMapSelect(ui);
        RelicShop(ui);
        Versus(ui);
        Raid(ui);
        Championship(ui);
        Events(ui.transform);
        // This has to run before the Find below. Without "Profile/view/Btn_Close", Find gives null
        // and SetActive throws.
        Profile(ui, UI2_ViewCode.Profile);   // the lounge menu's own profile
        ui.transform.Find("Profile/view/Btn_Close").gameObject.SetActive(false);   // it goes back by its top bar: the popup's close would leave no screen
        InView(Part<UI2_AccountBindViewController>(ui.transform, UI2_ViewCode.ACCOUNT_BIND.ToString()), "m_btnFacebook", "m_btnGoogle", "m_btnClose");   // the menu's connect
        CharacterSelectLock(ui);
    }

    // Character select's screen: the lock's button, level and price lie in its lock object, shown for a locked character only.
    static void CharacterSelectLock(UI2_UIManager ui)
    {
        UI2_CharacterSelectView view = Part<UI2_CharacterSelectViewController>(ui.transform, UI2_ViewCode.CharacterSelectView.ToString()).GetComponentsInChildren<UI2_CharacterSelectView>(true)[0];
        // Under LockObject, the three parts are hidden whenever the lock object is.
        foreach (Component part in new Component[] { view.BtnLock.transform, view.LabelUnLockLevel, view.Price }) part.transform.SetParent(view.LockObject.transform, false);
        view.gameObject.SetActive(false);   // until the lounge shows it
    }

    // The championship (the duel choice's championship button): its screen (a match game cell a line) and the results of
    // its match games (a rank cell a line) with their rewards by rank (the rank reward view: six lines, each its rank, two rewards).
    static void Championship(UI2_UIManager ui)
    {
        CellTemplate<UI2_ChampionShipMatchCellViewController>(((UI2_ChampionShipInfoView)Get(Part<UI2_ChampionShipInfoViewController>(ui.transform, UI2_ViewCode.CHAMP_INFO.ToString()), "m_view")).dragPanel, "matchLine");
        UI2_ChampionShipResultViewController result = Part<UI2_ChampionShipResultViewController>(ui.transform, UI2_ViewCode.CHAMP_RESULT.ToString());
        CellTemplate<UI2_RankListCellViewControlloer>(((UI2_ChampionShipResultView)Get(result, "m_view")).dragPanel, "rankLine");
        // The reward lines go under the reward view's collection, where its parts are looked up.
        RewardLines(Collection(result.m_rewardViewController).transform);
    }

    // A rank reward view's close and its six lines, each its rank (a medal, a number), two rewards, the plus between them and "none".
    static void RewardLines(Transform reward)
    {
        Part<Transform>(reward, "View/BtnClose");
        // Six lines named "1" to "6", each with the same parts.
        for (int i = 1; i <= 6; i++)
        {
            Transform line = Part<Transform>(reward, "View/RewardList/" + i);
            Part<UISprite>(line, "A_RANK/1"); Part<UILabel>(line, "A_RANK/NUMBER"); Paths(line, "Y_Plus", "D_NONE");
            Reward(line, "B_PREFAB_REWARD_2"); Reward(line, "C_PREFAB_REWARD_2");
        }
    }

    // A screen's parts that show with its view: under the view.
    static void InView(MonoUI2 screen, params string[] fields)
    {
        // m_view must hold a GameObject. Each named field may be a GameObject or a Component; a
        // null field throws. SetParent with false keeps each part's local place.
        Transform view = ((GameObject)Get(screen, "m_view")).transform;
        foreach (string field in fields)
        {
            object part = Get(screen, field);
            (part is GameObject ? ((GameObject)part).transform : ((Component)part).transform).SetParent(view, false);
        }
    }

    // The fishing scene's screens that the battle opens as the lounge does: the mailbox, the battle menu's fish book,
    // bag and shop (gear, cloth, sockets, relics) and achievements, the boat's and casting screen's quest and missions, a rank
    // line's profile and the item info; a sale's jackpot.
    static void BattleScreens(UI2_UIManager ui)
    {
        MailBox(ui);
        FishBook(ui);
        Inventory(ui);
        Shop(ui);
        RelicShop(ui);
        Quest(ui);
        Missions(ui);
        Profile(ui, UI2_ViewCode.PROFILE_POPUP);
        ItemInfo(Part<UI2_ItemInfoViewController>(ui.transform, UI2_ViewCode.ITEMINFO.ToString()));
        InView(Part<UI2_JackpotViewController>(ui.transform, UI2_ViewCode.JACKPOT.ToString()), "m_labelStage", "m_labelRate", "m_labelMoney", "m_btnOK");
    }

    // The relic shop (the shop menu's relics button): three tab buttons and three tabs (exchange, enchant, re-state),
    // each tab its parts by name: a list of item cells, the item info (an item's or a relic's detail), the six relic piece kinds.
    static void RelicShop(UI2_UIManager ui)
    {
        // Every part below is made through Part, under the shop's own object named Shop_Relics.
        UI2_TMShopRelicViewController shop = Part<UI2_TMShopRelicViewController>(ui.transform, UI2_ViewCode.Shop_Relics.ToString());
        InView(shop, "m_topView");
        Transform view = ((GameObject)Get(shop, "m_view")).transform;
        // The tab buttons are kept in order btnTab0 to btnTab2, matching the tab fields' order
        // below.
        Field(shop, "m_tabButtons", new[] { Part<Transform>(view, "btnTab0").gameObject, Part<Transform>(view, "btnTab1").gameObject, Part<Transform>(view, "btnTab2").gameObject });
        foreach (string name in new[] { "m_relicTab", "m_enchantTab", "m_reStateTab" })
        {
            // Each tab's parts are looked up under its controller's UIViewCollection, so they go
            // under that collection's object.
            Transform tab = Collection((MonoUI2)Get(shop, name)).transform;
            ItemCells(Part<UIDraggablePanel2>(tab, "ListWindow"));
            foreach (string label in new[] { "Lb_TipTitle", "Lb_TipContents", "Lb_NeedPiece", "Lb_NowCleanPoint", "Treasure", "CleanPoint", "InitCash" }) Part<UILabel>(tab, label);
            Paths(tab, "Eff_ItemInfo", "Eff_ItemList", "Btn_Exchange", "Btn_Enchant", "Btn_Init", "Btn_Restate", "Eff_Particle", "Eff_LevelUp");
            Part<UIIcon>(tab, "Icon_RelicPiece"); Part<UIIcon>(tab, "Icon_UsingRelicPiece"); Part<UIIcon>(tab, "TreasureIcon");
            // Six piece kinds, RelicObj_1 to RelicObj_6, each with an icon and a count.
            for (int i = 1; i <= 6; i++) { Part<UIIcon>(tab, "RelicObj_" + i + "/Icon"); Part<UILabel>(tab, "RelicObj_" + i + "/Lb_Count"); }
            Part<UI2_ButtonCounter>(tab, "Btn_Count"); Price(Part<UI2_Price>(tab, "Price"));
            UI2_AllItemDetailInfo info = Part<UI2_AllItemDetailInfo>(tab, "Info/ItemInfo");
            ItemDetail(info);
        }
    }

    // The treasure map select: a map cell a line, the items that the map drops (item cells), and its three
    // helping items (each an item cell with the count kept and the price), bought through the shop's popup.
    static void TreasureMapSelect(UI2_UIManager ui)
    {
        UI2_TMMapSelectViewController select = Part<UI2_TMMapSelectViewController>(ui.transform, UI2_ViewCode.TM_MapSelect.ToString());
        UI2_TMMapSelectView view = select.m_view;
        // The select's popup controller is read first, then its view.
        UI2_ShopPopupView popup = (UI2_ShopPopupView)Get(Get(select, "m_popupViewController"), "m_view");   // a helping item's buy popup
        Detail(popup.ItemDetailInfo); Price(popup.Price);
        CellTemplate<UI2_TMMapCellViewController>(view.dragPanel, "mapLine");
        ItemCells(view.getItemDragPanel);
        // The three arrays share one index: slot i, its keep label and its price label all sit
        // under "useItem" + i.
        view.useItemList = new UI2_ItemSlotCellView[3]; view.useItemKeepList = new UILabel[3]; view.useItemPriceList = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            view.useItemList[i] = Part<UI2_ItemSlotCellView>(view.transform, "useItem" + i);
            ItemCellView(view.useItemList[i].transform);
            view.useItemKeepList[i] = Part<UILabel>(view.transform, "useItem" + i + "/labelKeep");
            view.useItemPriceList[i] = Part<UILabel>(view.transform, "useItem" + i + "/labelPrice");
        }
    }

    // The 1vs1 VS mode: its screen with the lounge's two-character stage (1p, 2p) and the ready button's ON/OFF,
    // the list of friends to challenge (a friend cell a line) and the VS rank (tabs: friends, world; a rank cell a line).
    static void Versus(UI2_UIManager ui)
    {
        UI2_1vs1ViewController vs = Part<UI2_1vs1ViewController>(ui.transform, UI2_ViewCode.VSMode.ToString());
        VSModeController stage = (VSModeController)Get(vs, "m_vsModeLoungeController");
        Field(stage, "m_CharacterList", new[] { Part<CharacterCostumScript>(stage.transform, "character1"), Part<CharacterCostumScript>(stage.transform, "character2") });
        stage.m_camera.AddComponent<ThirdPersonCamera_Mode>();
        UI2_1vs1View view = (UI2_1vs1View)Get(vs, "m_view");
        Paths(view.BtnReady.transform, "ON", "OFF");
        // The first object of each group is a state's view; the loop starts at 1 so that only the
        // buttons move under it.
        foreach (GameObject[] state in new[] { new[] { view.M_1v1View, view.BtnDuelFriend, view.BtnDuelRandom }, new[] { view.WaitingView, view.BtnMatchCancle }, new[] { view.WaitingFriendView, view.BtnFriendMatchCancle } })
            for (int i = 1; i < state.Length; i++) state[i].transform.SetParent(state[0].transform, false);   // each button in the view of the state that uses it
        foreach (Battle1vs1PlayerInfo player in new[] { view.Player1, view.Player2 })   // each player's two labels under its own object
        {
            // Players are told apart by reference to Player1.
            Transform p = Part<Transform>(view.transform, player == view.Player1 ? "player1" : "player2");
            player.LabelID.transform.SetParent(p, false); player.LabelVictory.transform.SetParent(p, false);
        }
        Field(view, "m_usingStamina", new[] { Part<UILabel>(view.transform, "usingStamina0"), Part<UILabel>(view.transform, "usingStamina1") });
        UI2_1vs1FriendListViewController friends = Part<UI2_1vs1FriendListViewController>(ui.transform, UI2_ViewCode.VSMODE_FRIENDLIST.ToString());
        CellTemplate<UI2_Battle_1vs1_ListCellViewController>(((UI2_1vs1FriendListView)Get(friends, "m_view")).DragPanel, "friendLine");
        UI2_RankVSViewController rank = Part<UI2_RankVSViewController>(ui.transform, UI2_ViewCode.RANK_VSMODE.ToString());
        UI2_RankVSView rankView = (UI2_RankVSView)Get(rank, "m_view");
        // The reward lines go under the first UIViewCollection below the reward controller,
        // inactive ones included.
        RewardLines(rank.m_rewardViewController.GetComponentsInChildren<UIViewCollection>(true)[0].transform);   // the reward list, as the racing rank's
        Type[] tabs = { typeof(UI2_RankVS_FriendTabView), typeof(UI2_RankVS_WorldTabView) };
        rankView.TabList = new GeneralTabView[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            Transform root = Part<Transform>(rankView.transform, "tab" + i);
            Part<Transform>(root, "Tab");
            // The two tab types are handled alike through Type. Their DragPanel is read by
            // reflection, so both must declare a public DragPanel property.
            Component tab = Part<Transform>(root, "View").gameObject.AddComponent(tabs[i]);
            // Tab and View are made before Init takes the tab's root.
            rankView.TabList[i] = new GeneralTabView().Init(root.gameObject);
            UIDraggablePanel2 panel = (UIDraggablePanel2)tab.GetType().GetProperty("DragPanel").GetValue(tab);
            CellTemplate<UI2_RankListCellViewControlloer>(panel, "rankLine");
        }
    }

    // The raid: the raid list (tabs: running, over; a raid cell a line) and a raid's info with its ranks (a rank cell a line).
    static void Raid(UI2_UIManager ui)
    {
        UI2_RaidListView view = Part<UI2_RaidListViewController>(ui.transform, UI2_ViewCode.RaidList.ToString()).m_view;
        view.TabList = new GeneralTabView[2];
        for (int i = 0; i < 2; i++)
        {
            Transform root = Part<Transform>(view.transform, "tab" + i);
            Part<Transform>(root, "Tab");
            UIDraggablePanel2 panel = Part<UI2_DraggablePanelTabView>(root, "View").DragPanel;
            view.TabList[i] = new GeneralTabView().Init(root.gameObject);
            // Tab 0 (running) and tab 1 (over) use different cell controllers under the same line
            // name.
            if (i == 0) CellTemplate<UI2_RaidCellTypeCellViewController>(panel, "raidLine"); else CellTemplate<UI2_RaidResultCellViewController>(panel, "raidLine");
        }
        CellTemplate<UI2_RankListCellViewControlloer>(Part<UI2_RaidInfoViewController>(ui.transform, UI2_ViewCode.RaidInfo.ToString()).m_view.dragPanel, "rankLine");
    }

    // The lotto: its screen, a product cell a line (an item cell as the inventory's), its two machines (each a
    // "Ball" animation holding a result ball a grade) with their camera, and the prize's item info.
    static void Lotto(UI2_UIManager ui)
    {
        UI2_LottoViewController lotto = Part<UI2_LottoViewController>(ui.transform, UI2_ViewCode.Lotto.ToString());
        GameObject cellLine = GameObject.Placeholder("productLine", false);
        UIDraggablePanel2 panel = lotto.GetComponentsInChildren<UI2_LottoView>(true)[0].DragPanel;
        cellLine.transform.SetParent(panel.transform, false);
        UI2_ItemSlotCellViewController cell = Part<UI2_ItemSlotCellViewController>(cellLine.transform, "cell");
        ItemCellView(cell.View.transform);
        // The line is built by hand so that the cell is an item slot cell wired as the
        // inventory's. Template then makes it the panel's copy.
        Template(panel, cellLine, cell.gameObject);

        LottoMachineController machine = (LottoMachineController)Get(lotto, "m_lottoMachine");
        machine.m_mainCamera.gameObject.AddComponent<ThirdPersonCamera_Mode>();
        machine.m_camera.AddComponent<Animation>();
        // The machine array's length is the one the controller already has. Each slot is replaced
        // by a new LottoMachine on "machine" + i.
        for (int i = 0; i < machine.m_machine.Length; i++)
        {
            machine.m_machine[i] = new LottoMachine { _machine = Part<Transform>(machine.transform, "machine" + i).gameObject };
            Part<Animation>(machine.m_machine[i]._machine.transform, "Ball");
            foreach (string ball in new[] { "Blue", "Blue_1", "Green", "White", "Yellow", "Yellow_1" }) Part<Transform>(machine.m_machine[i]._machine.transform, "Ball/1_Result/" + ball);
        }
        ItemInfo(Part<UI2_ItemInfoViewController>(ui.transform, UI2_ViewCode.ITEMINFO.ToString()));
    }

    // An item's info (the lotto's prize, a profile's worn item): the item's detail and the mark of a dropped item among its named parts.
    static void ItemInfo(UI2_ItemInfoViewController info)
    {
        Transform infoView = ((UI2_LottoItemInfoView)Get(info, "m_view")).transform;
        UI2_AllItemDetailInfo detail = Part<UI2_AllItemDetailInfo>(infoView, "ItemInfo");
        ItemDetail(detail);
        // uiList holds the detail first, then the drop mark.
        Field(Collection(info), "uiList", new[] { detail.gameObject, Part<Transform>(infoView, "IsDrop").gameObject });
    }

    // The shop: the lounge's shop menu (its parts found by path) and the gear and cloth shops, a shop slot cell a line.
    static void Shop(UI2_UIManager ui)
    {
        Transform menu = Part<UI2_ShopMainViewController>(ui.transform, UI2_ViewCode.Shop_Lounge.ToString()).transform;
        Part<UI2_TopStateView_AddBack>(menu, "03_UI_SHOP_LOUNGE/TOP/PREFAB_TOP_BACK"); Part<UITexture>(menu, "03_UI_SHOP_LOUNGE/BOTTOM/AD/Texture"); Part<Transform>(menu, "03_UI_SHOP_LOUNGE/BOTTOM/AD/BUTTON_BUY");
        foreach (string btn in new[] { "A_GEAR", "B_CLOTH", "C_SOCKET", "D_RELICS" }) Part<Transform>(menu, "03_UI_SHOP_LOUNGE/RIGHT/BTNZ/" + btn + "/Button");
        foreach (UI2_ViewCode code in new[] { UI2_ViewCode.Shop_Gear, UI2_ViewCode.Shop_Cloth }) ShopList(ui.transform, code);
    }

    // A shop of items (the gear, cloth, event and clean shops): a shop slot cell a line, each price (the cell's, the buy popup's)
    // a widget a money kind up to the clean points, the buy popup's item detail.
    static void ShopList(Transform ui, UI2_ViewCode code)
    {
        UI2_ShopViewController shop = Part<UI2_ShopViewController>(ui, code.ToString());
        InView(shop, "m_topView", "m_dragPanel");   // its top bar and list on its view, shown with it
        UIDraggablePanel2 panel = (UIDraggablePanel2)Get(shop, "m_dragPanel");
        // One money widget for each eCashType from 0 up to CLEANPOINT, inclusive. The returned
        // widgets get their TEXT labels here.
        GameObject[] money = ShopCells(panel, "shopLine", (int)DefineEnum.eCashType.CLEANPOINT + 1);
        for (int m = 0; m < money.Length; m++) Part<UILabel>(money[m].transform, "TEXT");
        UI2_ShopPopupView popup = (UI2_ShopPopupView)Get(Get(shop, "m_popupViewController"), "m_view");
        // The buy popup's price gets as many widgets as the cell's price.
        Field(popup.Price, "m_moneyType", Children(popup.Price.transform, "money", money.Length));
        Detail(popup.ItemDetailInfo);   // the buy popup's item detail
    }

    // The cash charge screen (on GameMgr, wired once): a shop slot cell a line, its price in real money (the price's fifth money widget).
    static void CashCharge(UI2_CashChargeViewController charge)
    {
        UIDraggablePanel2 panel = charge.GetComponentsInChildren<UI2_CashChargeView>(true)[0].dragPanel;
        // A template already named cashLine means this screen was wired on an earlier build.
        // Without this check, each lounge build would add another line and another price.
        if (panel.TemplatePrefab != null && panel.TemplatePrefab.name == "cashLine") return;
        // The fifth widget is index 4, which exists because the count is 5.
        ShopCells(panel, "cashLine", 5)[4].AddComponent<Widget2_SalePrice>();
    }

    // A list's line of one shop slot cell, the template that its panel copies: the item's slot, its name in each grade, its price
    // (a widget a money kind, count of them, which it answers).
    static GameObject[] ShopCells(UIDraggablePanel2 panel, string name, int count)
    {
        GameObject cellLine = GameObject.Placeholder(name, false);
        cellLine.transform.SetParent(panel.transform, false);
        UI2_ShopSlotCellViewController cell = Part<UI2_ShopSlotCellViewController>(cellLine.transform, "cell");
        Transform v = cell.View.transform;
        SlotLabels(cell.View.ItemSlotView); NameLabels(cell.View.ItemNameView);
        // The widgets are returned so that a caller can add its own parts to each of them.
        GameObject[] money = Children(Part<UI2_Price>(v, "price").transform, "money", count);
        Field(Get(cell.View, "m_price"), "m_moneyType", money);
        Template(panel, cellLine, cell.gameObject);
        return money;
    }

    // The friend screen: four tabs (invite, add, requests, list), each a "Tab" button and a "View"; the add,
    // request and list tabs a list of user cells; the friend count label among the screen's parts.
    static void Friend(UI2_UIManager ui)
    {
        UI2_FriendViewController friend = Part<UI2_FriendViewController>(ui.transform, UI2_ViewCode.Friend.ToString());
        UI2_FriendView view = friend.GetComponentsInChildren<UI2_FriendView>(true)[0];
        Part<UILabel>(((UIViewCollection)typeof(MonoUI2).GetField("uicollection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(friend)).transform, "LB_FRIENDCOUNT");
        GeneralTabView[] tabs = new GeneralTabView[4];
        Type[] views = { typeof(UI2_Friend_InviteTabView), typeof(UI2_Friend_AddTabView), typeof(UI2_Friend_RequestTabView), typeof(UI2_Friend_ListTabView) };
        // The invite tab (index 0) has no cell list and is passed over below.
        Type[] cells = { null, typeof(UI2_FriendInviteCellViewController), typeof(UI2_FriendRequestCellViewController), typeof(UI2_FriendListCellViewController) };
        for (int i = 0; i < tabs.Length; i++)
        {
            Transform root = Part<Transform>(view.transform, "tab" + i);
            Part<Transform>(root, "Tab");
            GameObject tabView = i == 2 ? new GameObject("View") : Part<Transform>(root, "View").gameObject;   // the requests' view plain: the game asks it for the add tab's view, which it does not hold
            tabView.transform.SetParent(root, false);
            Component v = tabView.AddComponent(views[i]);
            // The requests' view is made plain, so its two fields are set here by reflection.
            if (i == 2) { Field(v, "m_objectNone", Part<Transform>(tabView.transform, "objectNone").gameObject); Field(v, "m_dragPanel", Part<UIDraggablePanel2>(tabView.transform, "dragPanel")); }
            tabs[i] = new GeneralTabView().Init(root.gameObject);
            if (cells[i] == null) continue;
            CellTemplate((UIDraggablePanel2)v.GetType().GetProperty("DragPanel").GetValue(v), "friendLine", cells[i]);
        }
        // tabs[0].View can only be read after Init.
        UI2_Friend_InviteTabView invite = tabs[0].View.GetComponent<UI2_Friend_InviteTabView>();
        foreach (GameObject button in new[] { invite.BtnInvite, invite.BtnEmail, invite.BtnMMS, invite.BtnLine }) Part<UILabel>(button.transform, "Label");
        view.TabList = tabs;
        // The friend list's visit opens this profile popup.
        Profile(ui, UI2_ViewCode.PROFILE_POPUP);
    }

    // The guild screen: three tabs (rank, my guild, management), each a "Tab" button and a "View"; the rank tab a list of
    // guild cells, the other two a list of member cells; the mark list (six marks), the skill list (a skill a line) and the join list.
    static void Guild(UI2_UIManager ui)
    {
        UI2_GuildView view = Part<UI2_GuildViewController>(ui.transform, UI2_ViewCode.Guild.ToString()).GetComponentsInChildren<UI2_GuildView>(true)[0];
        Type[] views = { typeof(UI2_Guild_GuildRankView), typeof(UI2_Guild_MyGuildView), typeof(UI2_Guild_MangementView) };
        GeneralTabView[] tabs = new GeneralTabView[views.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            Transform root = Part<Transform>(view.transform, "tab" + i);
            Part<Transform>(root, "Tab");
            Component v = Part<Transform>(root, "View").gameObject.AddComponent(views[i]);
            tabs[i] = new GeneralTabView().Init(root.gameObject);
            UIDraggablePanel2 panel = (UIDraggablePanel2)v.GetType().GetProperty("DragPanel").GetValue(v);
            if (i == 0) CellTemplate<UI2_GuildRankCellViewController>(panel, "guildLine");
            else CellTemplate<UI2_GuildMemberCellViewController>(panel, "memberLine");
        }
        // The create price is read from my guild's view once that view has its component.
        Price((UI2_Price)Get(tabs[1].View.GetComponent<UI2_Guild_MyGuildView>(), "m_createPrice"));
        Transform my = tabs[1].View.transform, guildView = my.Find("guildView"), createView = my.Find("createView");   // my guild's parts under its two views
        foreach (Transform part in my)
            if (part != guildView && part != createView) part.SetParent(Array.IndexOf(new[] { "inputName", "iconMark", "createPrice", "btnCreateGuild", "btnChangeMark" }, part.name) >= 0 ? createView : guildView, false);
        view.TabList = tabs;
        foreach (UI2_GuildMemberViewController member in view.transform.parent.GetComponentsInChildren<UI2_GuildMemberViewController>(true))
            foreach (Transform part in member.transform)   // a member's window (my guild's, the management's): its parts on its view, shown with it
                if (part.name != "view") part.SetParent(member.transform.Find("view"), false);
        // SafeActive with false hides the controller's own screen fields.
        foreach (string screen in new[] { "m_markViewController", "m_skillUpViewController", "m_joinListViewController" })   // stand for the mark, skill and join list screens, which the game takes in their stead
            Myutility.SafeActive((Component)Get(view.transform.parent.GetComponent<UI2_GuildViewController>(), screen), false);
        UI2_Guild_GuildMarkViewController mark = Part<UI2_Guild_GuildMarkViewController>(ui.transform, UI2_ViewCode.GUILD_MARKLIST.ToString());
        InView(mark, "m_btnClose");
        UIIcon[] marks = new UIIcon[6];
        // Six marks, mark0 to mark5, under the mark screen's view.
        for (int i = 0; i < marks.Length; i++) marks[i] = Part<UIIcon>(((GameObject)Get(mark, "m_view")).transform, "mark" + i);
        Field(mark, "m_markList", marks);
        CellTemplate<UI2_Guild_SkillController>(((UI2_GuildSkillUPView)Get(Part<UI2_GuildSkillUPViewController>(ui.transform, UI2_ViewCode.GUILD_SKILLLIST.ToString()), "m_view")).DragPanel, "skillLine");
        UI2_GuildJoinListViewController joinList = Part<UI2_GuildJoinListViewController>(ui.transform, UI2_ViewCode.GUILD_JOINLIST.ToString());
        InView(joinList, "m_btnClose", "m_objectNone", "m_dragPanel");
        CellTemplate<UI2_FriendRequestCellViewController>((UIDraggablePanel2)Get(joinList, "m_dragPanel"), "userLine");
    }

    // The mailbox (the top bar's and the battle menu's): a mail cell a line, each with its reward.
    static void MailBox(UI2_UIManager ui)
    {
        UI2_MailBoxViewController mailBox = Part<UI2_MailBoxViewController>(ui.transform, UI2_ViewCode.MailBox.ToString());
        InView(mailBox, "m_btnClose", "m_dragPanel");
        UIDraggablePanel2 panel = (UIDraggablePanel2)Get(mailBox, "m_dragPanel");
        CellTemplate<UI2_MailCellViewController>(panel, "mailLine");
        // This has to follow CellTemplate, which sets TemplatePrefab and makes its "cell".
        Reward(panel.TemplatePrefab.transform.Find("cell"), "_reward");
    }

    // A user's profile popup (the friend list's visit, the way to a friend's aquarium; the player's own): its close
    // button among its parts, its two kinds of profile (the player's own, another user's), its item info.
    static void Profile(UI2_UIManager ui, UI2_ViewCode code)
    {
        UI2_ProfilePopupViewController profile = Part<UI2_ProfilePopupViewController>(ui.transform, code.ToString());
        // uiList here holds only the close button.
        Field(Collection(profile), "uiList", new[] { Part<Transform>(profile.transform, "view/Btn_Close").gameObject });
        UI2_ProfileView view = profile.GetComponentsInChildren<UI2_ProfileView>(true)[0];   // the player's own profile, another user's
        // m_profileType is kept in order: the player's own, then another user's.
        Field(view, "m_profileType", new[] { Part<UI2_ProfileInfo>(view.transform, "myProfile").gameObject, Part<UI2_ProfileInfo>(view.transform, "otherProfile").gameObject });
        ItemInfo((UI2_ItemInfoViewController)Get(profile, "m_infoPopupViewController"));
    }

    // The inventory: five tabs (cloth, marble, gear, boat, using), each a list of item cells.
    static void Inventory(UI2_UIManager ui)
    {
        GameObject obj = GameObject.Placeholder(UI2_ViewCode.Inventory.ToString(), false);
        obj.transform.SetParent(ui.transform, false);
        UI2_InventoryViewController inven = obj.AddComponent<UI2_InventoryViewController>();
        InView(inven, "m_topView", "m_labelSlotCount", "m_btnUnlock");
        UI2_InventoryTabView[] tabs = new UI2_InventoryTabView[5];
        for (int i = 0; i < tabs.Length; i++)
        {
            // Making "view/tab0" also makes "view", which the Find for the tab buttons below
            // depends on.
            tabs[i] = Part<UI2_InventoryTabView>(obj.transform, "view/tab" + i);
            ItemCells(tabs[i].DragPanel);
        }
        Field(inven, "m_tabViews", tabs);
        ItemDetail(inven.InfoPopupViewController.GetComponentsInChildren<UI2_AllItemDetailInfo>(true)[0]);
        Part<UILabel>(((UI2_ItemInfoPopupView)Get(inven.InfoPopupViewController, "m_view")).BtnEnchant.transform, "Label");
        // Five fresh buttons, btnTab0 to btnTab4, one for each tab above.
        Field(inven, "m_tabButtons", Children(obj.transform.Find("view"), "btnTab", 5));
        UI2_PartsItemSlotView[] parts = new UI2_PartsItemSlotView[8];   // the parts worn (head .. reel), a slot each
        // Eight worn part slots, parts0 to parts7, each with its slot labels.
        for (int i = 0; i < parts.Length; i++) SlotLabels((parts[i] = Part<UI2_PartsItemSlotView>(obj.transform, "view/parts" + i)).View);
        Field(inven, "m_partsItemViews", parts);
        MarbleEdit(ui);
        UI2_ItemEnchantViewController enchant = Part<UI2_ItemEnchantViewController>(ui.transform, UI2_ViewCode.ITEMENCHANT.ToString());   // the item's enchant screen
        UI2_ItemEnchantView enchantView = (UI2_ItemEnchantView)Get(enchant, "m_view");
        foreach (GameObject btn in new[] { enchantView.BtnNormalEnchant, enchantView.BtnSpecialEnchant }) Price(Part<UI2_Price>(btn.transform, "PRICE/PREFAB_PRICE_1"));
        Detail(enchantView.ItemDetailInfo);
        Transform effect = ((GameObject)Get(enchant, "m_effectView")).transform;
        // m_effectView must already hold a UIObjectSelect; GetComponent does not add one. Init
        // takes FAIL first, then SUCCESS.
        effect.GetComponent<UIObjectSelect>().Init(Part<Transform>(effect, "FAIL").gameObject, Part<Transform>(effect, "SUCCESS").gameObject);
        // The fields read are _success_effectItemSlots and _fail_effectItemSlots. effect.Find
        // finds the parts made by the line above, so that line must come first.
        foreach (string part in new[] { "SUCCESS", "FAIL" }) SlotLabels((UI2_ItemSlotView)Get(enchant, "_" + part.ToLower() + "_effectItemSlots")).transform.SetParent(effect.Find(part), false);   // the item shown with its effect
    }

    // A list of item cells: its line of one cell, the template that its panel copies.
    static void ItemCells(UIDraggablePanel2 panel)
    {
        ItemCellView(CellTemplate<UI2_ItemSlotCellViewController>(panel, "itemLine").View.transform);
    }

    // An item cell's parts: icon slot, name (in each grade's colour), level, parts, worn mark.
    static void ItemCellView(Transform v)
    {
        SlotLabels(Part<UI2_ItemSlotView>(v, "ICON/PREFAB_ITEM_ICON_1")); NameLabels(Part<UI2_ItemNameView>(v, "NAME/PREFAB_ITEM_NAME_1"));
        Part<UILabel>(v, "BASIC/A_LEVEL/LEVEL"); Part<UILabel>(v, "BASIC/B_EQUIP/EQUIP"); Part<UILabel>(v, "BACKGROUND/Label"); Part<UISprite>(v, "BACKGROUND/Sprite (498.psd)");
    }

    // An item's icon slot's labels: its enchant (+N), marble level (Lv N) and count (xN).
    static UI2_ItemSlotView SlotLabels(UI2_ItemSlotView slot)
    {
        // Labels made under the slot by path: ENCHANT, LEVEL and COUNT, each with its own Label.
        foreach (string label in new[] { "ENCHANT/Label", "LEVEL/Label", "COUNT/Label" }) Part<UILabel>(slot.transform, label);
        return slot;
    }

    // An item's name view's labels: the name in each grade's colour.
    static void NameLabels(UI2_ItemNameView name)
    {
        // Seven grades, GRADE_1 to GRADE_7.
        for (int g = 1; g <= 7; g++) Part<UILabel>(name.transform, "GRADE/GRADE_" + g + "/TEXT");
    }

    // The marble socket shop ("03_UI_SOCKET"): four tabs ("BOTTOM/BODY/<tab>/Tab" and ".../View"): holes (an item's
    // sockets made again for gold), equip (marbles into an item's sockets, by the marble setting popup), enchant (a marble's exp
    // from enchant jewels) and composition (two full marbles into the next).
    static void MarbleEdit(UI2_UIManager ui)
    {
        UI2_MarbleSocketEditViewController edit = Part<UI2_MarbleSocketEditViewController>(ui.transform, UI2_ViewCode.Shop_MarbleEdit.ToString());
        Transform root = edit.transform, body = Part<Transform>(root, "03_UI_SOCKET/BOTTOM/BODY");
        Part<UI2_MarbleTopStateView_AddBack>(root, "03_UI_SOCKET/TOP/PREFAB_TOP_BACK");
        // uiList holds the effect popup first, then its item slot.
        Field(Collection(edit), "uiList", new[] { Part<Transform>(root, "ENCHANT_EFFECT_POPUP").gameObject, SlotLabels(Part<UI2_ItemSlotView>(root, "ENCHANT_EFFECT_POPUP/ENCHANT_ITEM_SLOT")).gameObject });
        // All four tabs get the same parts: a list window, the two "none" marks and a tip.
        foreach (string tab in new[] { "A_TAB_HOLE", "B_TAB_EQUIP", "C_TAB_ENCHANT", "D_TAB_COMPOSITION" })
        {
            Part<Transform>(body, tab + "/Tab");
            Transform view = Part<Transform>(body, tab + "/View");
            ItemCells(Part<UIDraggablePanel2>(view, "Windows/Panel"));
            Part<Transform>(view, "ITEMINFO_NONE"); Part<Transform>(view, "ITEMLIST_NONE"); Part<UILabel>(view, "TIP/CONTENTS_Label");
        }
        UI2_ShopPopupView holeInfo = Part<UI2_ShopPopupView>(body, "A_TAB_HOLE/View/ITEMINFO");
        Price(holeInfo.Price); Detail(holeInfo.ItemDetailInfo);
        Detail(Part<UI2_ItemDetailInfo>(body, "B_TAB_EQUIP/View/ITEMINFO/POPUP/PREFAB_ITEM_INFO_1"));
        Part<Transform>(body, "B_TAB_EQUIP/View/ITEMINFO/POPUP/UNEQUIP/BUTTON_BUY_PRICE"); Part<Transform>(body, "B_TAB_EQUIP/View/ITEMINFO/POPUP/EQUIP/BUTTON_BUY_PRICE");
        Transform enchant = Part<Transform>(body, "C_TAB_ENCHANT/View/ITEMINFO/POPUP");
        UI2_MarbleDetailInfo marble = Part<UI2_MarbleDetailInfo>(enchant, "PREFAB_MARBLE_INFO_1");
        Transform state = ((GameObject)Get(marble, "m_statuseInfo")).transform;
        Part<UILabel>(state, "TEXT"); Part<UILabel>(state, "TITLE");
        Part<UILabel>(((GameObject)Get(marble, "m_statuseInfo_level")).transform, "TEXT"); SlotLabels(marble.ItemSlot); NameLabels(marble.ItemName);
        Part<Transform>(enchant, "BUY/BUTTON_BUY_PRICE"); Part<UI2_ButtonCounter>(enchant, "ENCHANT_MARBLE/MARBLE/BTNZ"); Part<Transform>(enchant, "ENCHANT_EFFECT/LEVELUP");
        Transform composition = Part<Transform>(body, "D_TAB_COMPOSITION/View");
        foreach (string slot in new[] { "MARBLE_1", "MARBLE_2", "MARBLE_RESULT" })
        {
            Part<Transform>(composition, slot + "/NONE"); Part<Transform>(composition, slot + "/SELECTION");
            ItemCellView(Part<UI2_ItemSlotCellView>(composition, slot + "/ITEMLIST").transform);
        }
        Part<UIButton>(composition, "COMBINE/BUTTON_COMBINE");
        // the marble setting popup's prefab (an asset: the screen makes its copy under the prefab's root)
        GameObject popup = GameObject.Placeholder("PREFAB_POPUP_SOCKET", true);
        // The prefab is complete before it is handed to marbleSettingPopupPrefab at the end, so
        // every copy the screen makes carries these parts.
        Transform p = popup.AddComponent<UI2_MarbleSettingPopupViewController>().transform;
        Part<Transform>(p, "03_UI_POPUP_SOCKET/POPUP/CLOSE/BUTTON_CLOSE"); Part<UIButton>(p, "03_UI_POPUP_SOCKET/POPUP/EQUIP/BUTTON_EQUIP");
        Detail(Part<UI2_ItemDetailInfo>(p, "03_UI_POPUP_SOCKET/POPUP/PREFAB_ITEM_INFO_1"));
        ItemCells(Part<UIDraggablePanel2>(p, "03_UI_POPUP_SOCKET/POPUP/Windows/Panel"));
        ((UIPrefab)Get(edit, "marbleSettingPopupPrefab"))._prefab = popup;
    }

    // A screen's named parts (MonoUI2's UIViewCollection).
    static UIViewCollection Collection(MonoUI2 controller)
    {
        // uicollection is private to MonoUI2, so it is read through typeof(MonoUI2); it cannot be
        // found through a derived type. The result is null where the field is unset.
        return (UIViewCollection)typeof(MonoUI2).GetField("uicollection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(controller);
    }

    // The aquarium: the aquarium screen with its six reward buttons (each its reward and its block), its fish list
    // (a fish a line) and the list of aquariums.
    static void Aquarium(UI2_UIManager ui)
    {
        UI2_AquariumView view = Part<UI2_AquariumViewController>(ui.transform, UI2_ViewCode.Aquarium.ToString()).GetComponentsInChildren<UI2_AquariumView>(true)[0];
        // MaxRewardCount buttons, btnReward0 upward.
        GameObject[] rewards = Children(view.transform, "btnReward", AquariumData.MaxRewardCount);
        // Each button gets a BoxCollider, which NGUI's UICamera needs before it sends that object
        // touches.
        foreach (GameObject r in rewards) { r.AddComponent<BoxCollider>(); r.AddComponent<Animation>(); Reward(r.transform, "PREFAB_REWARD_5"); Part<UISprite>(r.transform, "BLOCK"); }
        Field(view, "m_btnReward", rewards);
        CellTemplate<UI2_AquariumFishCellViewController>(Part<UI2_AquariumFishListViewController>(ui.transform, UI2_ViewCode.FISHLIST.ToString()).GetComponentsInChildren<UI2_AquariumListView>(true)[0].DragPanel, "fishLine");
        AquariumList(ui);
    }

    // The list of aquariums (a cell a line): the aquarium's, and the fishing result's to keep a catch in.
    static void AquariumList(UI2_UIManager ui)
    {
        UI2_AquariumListViewController list = Part<UI2_AquariumListViewController>(ui.transform, UI2_ViewCode.AQUARIUMLIST.ToString());
        CellTemplate<UI2_AquariumListCellViewController>(list.GetComponentsInChildren<UI2_AquariumListView>(true)[0].DragPanel, "aquariumLine");
    }

    // A list's line of one cell, the template that its panel copies.
    static T CellTemplate<T>(UIDraggablePanel2 panel, string name) where T : UI2_CellViewController
    {
        return (T)CellTemplate(panel, name, typeof(T));
    }

    static Component CellTemplate(UIDraggablePanel2 panel, string name, Type type)
    {
        GameObject cellLine = GameObject.Placeholder(name, false);
        cellLine.transform.SetParent(panel.transform, false);
        Transform cell = Part<Transform>(cellLine.transform, "cell");
        // A controller already on the cell is kept; otherwise one is added.
        Component controller = cell.GetComponent(type) ?? cell.gameObject.AddComponent(type);
        Template(panel, cellLine, cell.gameObject);
        return controller;
    }

    // A list's template line (its cells, each a part of the list that a finger drags), the one that its panel copies, and the list's
    // clipped area as its prefab's panel had it: five lines wide from its first line (where the panel counts its scroll
    // from), so the panel makes a line for each that it shows and two more, which a drag gives the next items.
    static void Template(UIDraggablePanel2 panel, GameObject cellLine, params GameObject[] cells)
    {
        // The area spans x 0 to 1000 and y -200 to 200 in the panel's space. Program.Clipped
        // measures lines against this same range.
        panel.panel.clipRange = new Vector4(500f, 0f, 1000f, 400f);
        // NGUI's UIDragPanelContents lets a drag that starts on a cell move the panel.
        foreach (GameObject cell in cells) cell.AddComponent<UIDragPanelContents>();
        // cUIScrollListBase is what marks a list line for Program.Clipped.
        cellLine.AddComponent<cUIScrollListBase>().lineCell = cells;
        // The template itself stays inactive, so it is neither drawn nor listed by Show.
        cellLine.SetActive(false);
        panel.TemplatePrefab = cellLine;
    }

    // The fish book: two tabs (the fish, the collection bonuses), each a button "tabN/Tab" and a view "tabN/View"
    // with its list of maps and its list of cards or bonuses; the fish card and the bonus's fish list over it.
    static void FishBook(UI2_UIManager ui)
    {
        UI2_AlmanacView view = Part<UI2_FishBookViewController>(ui.transform, UI2_ViewCode.FishBook.ToString()).GetComponentsInChildren<UI2_AlmanacView>(true)[0];
        Part<UISprite>(view.transform, "tab0/Tab"); Part<UISprite>(view.transform, "tab1/Tab");
        UI2_Almanac_FishTabView fish = Part<UI2_Almanac_FishTabView>(view.transform, "tab0/View");
        UI2_Almanac_BonusTabView bonus = Part<UI2_Almanac_BonusTabView>(view.transform, "tab1/View");
        CellTemplate<UI2_AlmanacMapListCellViewController>(fish.MapDragPanel, "mapLine");
        // The card row is built by hand because one line holds ten cells, cell0 to cell9. All ten
        // are handed to Template.
        GameObject cardLine = GameObject.Placeholder("cardLine", false);   // a row of ten cards (a stage's fish)
        cardLine.transform.SetParent(fish.DragPanel.transform, false);
        GameObject[] cards = new GameObject[10];
        for (int i = 0; i < cards.Length; i++)
        {
            UI2_AlmanacCardlistCellViewControlloer card = Part<UI2_AlmanacCardlistCellViewControlloer>(cardLine.transform, "cell" + i);
            CardGrades(card.View);
            cards[i] = card.gameObject;
        }
        Template(fish.DragPanel, cardLine, cards);
        CellTemplate<UI2_AlmanacMapListCellViewController>(bonus.MapDragPanel, "mapLine");
        CellTemplate<UI2_AlmanacBonusListCellViewController>(bonus.BonusDragPanel, "bonusLine");
        // This follows CellTemplate, which made the template's "cell".
        Reward(bonus.BonusDragPanel.TemplatePrefab.transform.Find("cell"), "_reward");
        // tab0 and tab1 exist already, made by the Tab parts above.
        view.TabList = new[] { new GeneralTabView().Init(view.transform.Find("tab0").gameObject), new GeneralTabView().Init(view.transform.Find("tab1").gameObject) };
        UI2_AlmanacCardinfoView card0 = Part<UI2_FishCardViewController>(ui.transform, UI2_ViewCode.FISHCARD.ToString()).GetComponentsInChildren<UI2_AlmanacCardinfoView>(true)[0];
        Transform turn = card0.BtnCard.transform;   // the card that turns over (its clip CARDFLIP): its front and its back, each on a side of its own
        turn.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "CARDFLIP" };
        card0.CardFront.transform.SetParent(Part<Transform>(turn, "front"), false);
        CardGrades(card0.CardFront.AddComponent<UI2_FishCardFront>());
        card0.CardBack.transform.SetParent(Part<Transform>(turn, "back"), false);
        card0.CardBack.AddComponent<UI2_FishCardBack>();
        UI2_AlmanacBonusCardListView list = Part<UI2_FishBookBonuseFishListViewController>(ui.transform, UI2_ViewCode.FISHBOOKBONUSE_FISHLIST.ToString()).GetComponentsInChildren<UI2_AlmanacBonusCardListView>(true)[0];
        // MAXFISHCOUNT cards, card0 upward, each a front with its grade marks.
        list.CardList = new UI2_FishCardFront[FishBookBonusData.MAXFISHCOUNT];   // the bonus's fish: a card each
        for (int i = 0; i < list.CardList.Length; i++) CardGrades(list.CardList[i] = Part<UI2_FishCardFront>(list.Grid.transform, "card" + i + "/cardFront"));
    }

    // A fish card's front: a mark for each grade (0 none caught, 1 to 5).
    static void CardGrades(UI2_FishCardFront card)
    {
        // Six marks, grade0 to grade5.
        Field(card, "m_gradeList", Children(card.transform, "grade", 6));
    }

    // The rank popup, the rank list of a racing map (a rank cell a line) and the racing mode screen.
    static void RankAndRacing(UI2_UIManager ui)
    {
        Part<UI2_RankPopupViewController>(ui.transform, UI2_ViewCode.RankList.ToString());
        RankView(ui.transform, UI2_ViewCode.RANK_RACING);
        RankView(ui.transform, UI2_ViewCode.Rank_Raid);   // the world raid rank, the same view
        Part<UI2_RacingMoveViewController>(ui.transform, UI2_ViewCode.RacingMode.ToString());
    }

    // A rank list (a rank cell a line) with its reward list.
    static void RankView(Transform ui, UI2_ViewCode code)
    {
        UI2_RankViewController rank = Part<UI2_RankViewController>(ui, code.ToString());
        UIDraggablePanel2 panel = rank.GetComponentsInChildren<UI2_RankStageView>(true)[0].DragPanel;
        // The reward lines go under the first UIViewCollection below the reward controller.
        RewardLines(rank.m_rewardViewController.GetComponentsInChildren<UIViewCollection>(true)[0].transform);   // the reward list: six rank lines
        CellTemplate<UI2_RankListCellViewControlloer>(panel, "rankLine");
    }

    // The fishing battle's ranks and menu: the result's medals, the stage's rank, the caught fish's best records (a tab
    // for the friends', one for the world's, three records each) and the battle menu.
    static void BattleRanks(Transform ui)
    {
        // ui.Find needs BattleResult already made. Fishing makes it before it calls BattleRanks.
        UI2_BattleResultView result = ui.Find(UI2_ViewCode.BattleResult.ToString()).GetComponentsInChildren<UI2_BattleResultView>(true)[0];   // the result's medal places (new fish, new record, boss)
        Field(result, "m_medalPosition", new[] { Part<Transform>(result.transform, "medal0"), Part<Transform>(result.transform, "medal1"), Part<Transform>(result.transform, "medal2") });
        Price((UI2_Price)Get(result, "m_price"));   // its sell price, a widget a money kind as the shop's
        RankView(ui, UI2_ViewCode.RANK_STAGE);
        UI2_BattleFishRankView fish = Part<UI2_BattleFishRankViewController>(ui, UI2_ViewCode.RANK_FISH.ToString()).GetComponentsInChildren<UI2_BattleFishRankView>(true)[0];
        Part<UISprite>(fish.transform, "tab0/Tab"); Part<UISprite>(fish.transform, "tab1/Tab");
        // Find gets the View that Part made on the same line.
        Part<UI2_BattleFishRank_FriendTabView>(fish.transform, "tab0/View").RankList = Ranks(fish.transform.Find("tab0/View"));
        Part<UI2_BattleFishRank_WorldTabView>(fish.transform, "tab1/View").RankList = Ranks(fish.transform.Find("tab1/View"));
        fish.TabList = new[] { new GeneralTabView().Init(fish.transform.Find("tab0").gameObject), new GeneralTabView().Init(fish.transform.Find("tab1").gameObject) };
        Part<UI2_BattleMenuViewController>(ui, UI2_ViewCode.BATTLE_MENU.ToString());
    }

    static UI2_BattleFishRankListRank[] Ranks(Transform tab)
    {
        return new[] { Part<UI2_BattleFishRankListRank>(tab, "rank1"), Part<UI2_BattleFishRankListRank>(tab, "rank2"), Part<UI2_BattleFishRankListRank>(tab, "rank3") };
    }

    // An item's detail (the info popup's): its icon, name, level, parts and the rows of its stats; a relic's, its own view.
    static void ItemDetail(UI2_AllItemDetailInfo collection)
    {
        // SafeActive with false hides the old detail before the field is pointed at the new one.
        Myutility.SafeActive((Component)Get(collection, "m_itemInfo"), false);   // wired past the depth limit: made again whole
        UI2_ItemDetailInfo detail = Part<UI2_ItemDetailInfo>(collection.transform, "itemDetail");
        Field(collection, "m_itemInfo", detail);
        Detail(detail);
        Myutility.SafeActive((Component)Get(collection, "m_relicItemInfo"), false);   // a relic's, made again whole too: its stats' grid, slot and name
        UI2_RelicItemDetailInfo relic = Part<UI2_RelicItemDetailInfo>(collection.transform, "relicDetail");
        Field(collection, "m_relicItemInfo", relic);
        // Made under RELICS: a UIPanel and a UIDraggablePanel on it, and a BoxCollider on its
        // GRID.
        Part<UIPanel>(relic.transform, "RELICS"); Part<UIDraggablePanel>(relic.transform, "RELICS"); Part<BoxCollider>(relic.transform, "RELICS/GRID");
        // m_grid must already be set on the relic detail.
        Transform grid = ((Component)Get(relic, "m_grid")).transform;
        // Seven stat rows, 0 to 6. Row 0 also holds the fish name and the killer rate.
        for (int i = 0; i < 7; i++) { Part<UILabel>(grid, i + "/Name"); Part<UILabel>(grid, i + "/Number"); Part<UISprite>(grid, i + "/Grade"); }
        Part<UILabel>(grid, "0/FishName"); Part<UILabel>(grid, "0/KillerRate");
        SlotLabels(relic.ItemSlot); NameLabels(relic.ItemName);
    }

    // An item's detail view: its state rows (each with the value after an enchant), slot and name in each grade.
    static void Detail(UI2_ItemDetailInfo detail)
    {
        Transform d = detail.transform, grid = Part<UIGrid>(d, "DETAIL/INFO/grid").transform;
        // Five rows, state0 to state4, made fresh, each with its text, title, after value and
        // image.
        GameObject[] rows = new GameObject[5];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = GameObject.Placeholder("state" + i, false);
            rows[i].transform.SetParent(grid, false);
            new GameObject("Label", typeof(UILabel)).transform.SetParent(rows[i].transform, false);   // the stat's name, a plain label: the game takes a localize label off it, and one made for it would blank it
            Part<UILabel>(rows[i].transform, "TEXT"); Part<UILabel>(rows[i].transform, "TITLE");
            Part<UILabel>(rows[i].transform, "AFTER"); Part<Transform>(rows[i].transform, "IMAGE");
        }
        Field(detail, "m_statuseInfoList", rows);
        // The grid field is the UIGrid that Part put on DETAIL/INFO/grid.
        Field(detail, "m_grid", grid.GetComponent<UIGrid>());
        Part<UIDraggablePanel>(d, "DETAIL"); Part<UIPanel>(d, "DETAIL"); Part<BoxCollider>(d, "DETAIL/INFO");
        SlotLabels((UI2_ItemSlotView)Get(detail, "m_itemSlot")); NameLabels((UI2_ItemNameView)Get(detail, "m_itemName"));
    }

    // A price: a widget a money kind (gold, cash, ...).
    static void Price(UI2_Price price)
    {
        // Always five widgets, money0 to money4.
        Field(price, "m_moneyType", Children(price.transform, "money", 5));
    }

    // A completed achievement's notice (on GameMgr's mission manager, wired once): its reward cell.
    static GameMgr AchievementDone(GameMgr gm)
    {
        UI2_QuestAchievementCompleteView view = gm.Mission.GetComponentsInChildren<UI2_QuestAchievementCompleteView>(true)[0];   // deeper than placeholders wire
        // The collection is private to UI_VersionPrefab, so it is set through that type.
        typeof(UI_VersionPrefab).GetField("uicollection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(view.Reward, Part<UIViewCollection>(view.Reward.transform, "uicollection"));
        Reward(view.transform, "reward");
        view.ProgressBar.LabelNumber = Part<UILabel>(view.ProgressBar.transform, "labelNumber");
        view.ProgressBar.SliderProgressBar = Part<UISlider>(view.ProgressBar.transform, "sliderProgressBar");
        return gm;
    }

    // The notice banners' view (on GameMgr, wired once): its close and next buttons and its banner stand in the view.
    static GameMgr Notice(GameMgr gm)
    {
        Transform view = ((GameObject)Get(gm._noticeViewController, "m_view")).transform;
        // With close and next under the view, they are hidden and shown with it.
        foreach (string name in new[] { "m_btnClose", "m_btnNext" }) ((GameObject)Get(gm._noticeViewController, name)).transform.SetParent(view, false);
        ((UITexture)Get(gm._noticeViewController, "m_texBanner")).transform.SetParent(view, false);
        return gm;
    }

    // The licence-up view (on GameMgr, wired once): its licence label and OK button stand in the view, shown with it.
    static GameMgr LicenceUp(GameMgr gm)
    {
        Transform view = ((GameObject)Get(gm.LicenceUpViewController, "m_view")).transform;
        ((GameObject)Get(gm.LicenceUpViewController, "m_btnOK")).transform.SetParent(view, false);
        ((UILabel)Get(gm.LicenceUpViewController, "m_lbLicence")).transform.SetParent(view, false);
        return gm;
    }

    static object Get(object target, string name)
    {
        // The field is looked up on the runtime type. A private field declared in a base class is
        // not found this way, which is why uicollection goes through typeof(MonoUI2). An unknown
        // name throws here.
        return target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
    }

    // The quest screen: its story and event tabs ("tabN/Tab", "tabN/View"); the story tab shows the current quest and its two rewards
    // (its "content", which the story's end hides for its "empty").
    static void Quest(UI2_UIManager ui)
    {
        GameObject obj = GameObject.Placeholder(UI2_ViewCode.QUEST.ToString(), false);
        obj.transform.SetParent(ui.transform, false);
        UI2_QuestView view = obj.AddComponent<UI2_QuestViewController>().GetComponentsInChildren<UI2_QuestView>(true)[0];
        GeneralTabView[] tabs = new GeneralTabView[2];
        // Init is given tabN, the View's parent, after its Tab is made.
        for (int i = 0; i < tabs.Length; i++) { Part<Transform>(view.transform, "tab" + i + "/Tab"); tabs[i] = new GeneralTabView().Init(Part<Transform>(view.transform, "tab" + i + "/View").parent.gameObject); }
        // The story tab's component goes on the View that Init found.
        UI2_Quest_QuestTabView story = tabs[0].View.AddComponent<UI2_Quest_QuestTabView>();
        Transform content = ((GameObject)Get(story, "m_content")).transform;
        // Under content, these labels are hidden together with it.
        foreach (string label in new[] { "m_labelTitle", "m_labelObject", "m_labelStory" }) ((UILabel)Get(story, label)).transform.SetParent(content, false);
        Field(story, "m_reward", new[] { Reward(content, "reward0"), Reward(content, "reward1") });
        Part<UILabel>(story.BtnGoQuestPosition.transform, "Label");   // the teleport's free count
        view.TabList = tabs;
    }

    // The day's and the week's missions and the achievement list: the mission screen's parts named in its own collection
    // ("View", "BtnClose", the tabs "TabDailyMission" and "TabWeeklyMission", each "Tab" and "View" with its list of mission
    // cells); the achievement list's close button and count on its view.
    static void Missions(UI2_UIManager ui)
    {
        UI2_OtherMissionViewController other = Part<UI2_OtherMissionViewController>(ui.transform, UI2_ViewCode.OTHER_MISSION.ToString());
        // The screen's parts are looked up under its own object from here on, so this comes before
        // its parts are made.
        OwnCollection(other);
        Part<Transform>(other.transform, "View/BtnClose");
        MonoUI2[] tabs = { Part<UI2_DailyMissionTabViewController>(other.transform, "View/TabDailyMission/View"), Part<UI2_WeeklyMissionTabViewController>(other.transform, "View/TabWeeklyMission/View") };
        foreach (MonoUI2 tab in tabs)
        {
            // Each tab's Tab button sits beside its View, under the tab's object.
            Part<Transform>(tab.transform.parent, "Tab");
            OwnCollection(tab);
            UIDraggablePanel2 panel = Part<UIDraggablePanel2>(tab.transform, "DragPanel");
            CellTemplate<UI2_OtherMissionCellViewController>(panel, "missionLine");
            Reward(panel.TemplatePrefab.transform.Find("cell"), "_reward");
        }
        UI2_AchievementViewController achieve = Part<UI2_AchievementViewController>(ui.transform, UI2_ViewCode.ACHIEVEMENT.ToString());
        Transform view = ((Component)Get(achieve, "m_view")).transform;
        ((GameObject)Get(achieve, "m_btnClose")).transform.SetParent(view, false);
        ((Component)Get(achieve, "m_labelCompleteCount")).transform.SetParent(view, false);
        // The view must already hold UI2_Quest_AchievementTabView; otherwise this throws.
        UIDraggablePanel2 list = view.GetComponent<UI2_Quest_AchievementTabView>().DragPanel;
        CellTemplate<UI2_OtherMissionCellViewController>(list, "achieveLine");
        // This follows CellTemplate, which made the template's "cell".
        Reward(list.TemplatePrefab.transform.Find("cell"), "_reward");
    }

    // The lounge's buttons with their new-alert marks; the four rank reward buttons (VS, stage, racing, world raid) and the VS invite
    // alert are themselves shown by their alert's count: a reward waits, an invite came.
    static void LoungeAlerts(UI2_MainLoungeView lounge)
    {
        // Each of these buttons gets a newAlert child that carries its kind.
        var marks = new Dictionary<GameObject, NewAlertHandler.eAlert> { { lounge._otherMission, NewAlertHandler.eAlert.OTHER_MISSION }, { lounge.BtnSingleMode, NewAlertHandler.eAlert.FISHING },
            { lounge.BtnVSMode, NewAlertHandler.eAlert.VSMODE }, { lounge.BtnRacingMode, NewAlertHandler.eAlert.RACE }, { lounge.BtnRaid, NewAlertHandler.eAlert.RAID }, { lounge.BtnAquarium, NewAlertHandler.eAlert.AQUARIUM } };
        foreach (KeyValuePair<GameObject, NewAlertHandler.eAlert> mark in marks)
        {
            GameObject alert = GameObject.Placeholder("newAlert", false);
            alert.transform.SetParent(mark.Key.transform, false);
            Alert(alert, mark.Value);
        }
        NewAlertHandler.eAlert[] rewards = { NewAlertHandler.eAlert.DUELREWARD, NewAlertHandler.eAlert.STAGEREWARD, NewAlertHandler.eAlert.RACEREWARD, NewAlertHandler.eAlert.WORLDRAIDREWARD };
        // The rank reward buttons are alerts themselves, indexed in the order Lounge made them.
        for (int i = 0; i < rewards.Length; i++) Alert(lounge.BtnRankRewardList[i], rewards[i]);
        Alert(lounge.BtnVSAlert, NewAlertHandler.eAlert.FRMATCHINVEITE);
    }

    static void Alert(GameObject alert, NewAlertHandler.eAlert type)
    {
        // AddComponent on an active object runs Awake at once, before alertType is set. On an
        // inactive object, Awake waits for SetActive(true).
        alert.SetActive(false);   // its kind is set before its Awake registers it
        alert.AddComponent<UI2_NewAlert>().alertType = type;
        alert.SetActive(true);
    }

    // A screen's named parts looked for under its own object.
    static void OwnCollection(MonoUI2 screen)
    {
        typeof(MonoUI2).GetField("uicollection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(screen, screen.gameObject.AddComponent<UIViewCollection>());
    }

    // A reward cell: one part a kind of reward (money kinds with their TEXT label, and the item slot), as its UIViewCollection lists them.
    static UI2_Reward Reward(Transform parent, string name)
    {
        UI2_Reward reward = Part<UI2_Reward>(parent, name);
        string[] kinds = { "CASH", "CLEAN", "NORMALCOUPON", "PREMIUMCOUPON", "EXP", "GOLD", "STAMINA" };
        // Eight parts: the seven money kinds in this order, then the item slot last.
        GameObject[] parts = new GameObject[kinds.Length + 1];
        // Each kind's entry is the parent of its TEXT label.
        for (int i = 0; i < kinds.Length; i++) parts[i] = Part<UILabel>(reward.transform, kinds[i] + "/TEXT").transform.parent.gameObject;
        parts[kinds.Length] = SlotLabels(Part<UI2_ItemSlotView>(reward.transform, "ITEM")).gameObject;
        Field(reward.GetComponentsInChildren<UIViewCollection>(true)[0], "uiList", parts);
        return reward;
    }

    // The fishing battle's scene: its controller and main camera; its parts are made before any of them wakes, as a scene loads whole.
    static void Fishing()
    {
        GameObject root = GameObject.Placeholder(typeof(FishingSceneController).Name, false);
        // Components added to an inactive root wait for its activation at the end to run their
        // Awake.
        root.SetActive(false);
        FishingSceneController scene = root.AddComponent<FishingSceneController>();
        // NoteUI reads cameras[0] and then adds a second camera, so this comes first.
        scene.cameras = new[] { Part<Camera>(root.transform, "Main Camera") };
        Part<Transform>(scene.bait.transform, "Bait/T_Bait/into_bubble"); Part<Transform>(scene.bait.transform, "Bait/T_Bait/sparkling");
        PlayerAvataController avatar = scene.Player.GetComponent<PlayerAvataController>();
        CsRunFishMovements fishMove = scene.fish.GetComponent<CsRunFishMovements>();
        // The objects' own cameras are hidden before their fields point at the scene's camera.
        avatar.m_mainCamera.SetActive(false); fishMove.m_csMainCamera.gameObject.SetActive(false);   // one main camera in the scene
        avatar.m_mainCamera = scene.cameras[0].gameObject; fishMove.m_csMainCamera = scene.cameras[0].GetComponent<ThirdPersonCamera_Sea>();   // its one follower, the sea's, which the fever turns too
        avatar.bait.SetActive(false); avatar.bait = scene.bait;   // the player's bait is the scene's
        // Each public DirctorTrans field gets its own object under "Directors/" named after the
        // field. Two fields of the same name on the two components would share one object.
        foreach (Component c in new Component[] { avatar, fishMove })   // each cut of the fight's direction: its two tracked objects
            foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
                if (f.FieldType == typeof(DirctorTrans))
                {
                    DirctorTrans d = (DirctorTrans)f.GetValue(c);
                    d.mainDirctorObject.SetActive(false);
                    d.mainDirctorObject = Part<Transform>(root.transform, "Directors/" + f.Name).gameObject;   // the cut stands in the scene, apart from what it moves
                    d.cameraTrans = Part<Transform>(d.mainDirctorObject.transform, "camera");
                    d.objectsTrans = new[] { Part<Transform>(d.mainDirctorObject.transform, "object0"), Part<Transform>(d.mainDirctorObject.transform, "object1") };
                }
        NoteUI(scene);
        AnimationCollector castClip = avatar.m_castAnimation;   // the cast's camera and the bait's flight
        // The list holds the cast camera first, then CastBait, the parent of Catch_Dummy.
        castClip.m_animationList = new[] { Part<Transform>(castClip.m_mainObject.transform, "CastCamera").gameObject, Part<Transform>(castClip.m_mainObject.transform, "CastBait/Catch_Dummy").parent.gameObject };
        root.SetActive(true);
        // The UI manager is made in the scene's entry before Fishing runs, so its Instance is
        // there.
        Transform ui = UI2_UIManager.Instance.transform;
        UI2_BattleBoatViewController boat = Part<UI2_BattleBoatViewController>(ui, UI2_ViewCode.BattleBoat.ToString());   // the boat's screen: its joypad's two anchors, the scene's mini map
        // The boat's own mini map is hidden, and its field is pointed at the MINIMAP screen.
        Myutility.SafeActive((Component)Get(boat, "m_miniampViewController"), false);
        UI2_BattleMiniMapViewController minimap = Part<UI2_BattleMiniMapViewController>(ui, UI2_ViewCode.MINIMAP.ToString());
        Field(boat, "m_miniampViewController", minimap);
        UI2_BattleMiniMapView minimapView = minimap.GetComponentsInChildren<UI2_BattleMiniMapView>(true)[0];   // its list of a step's fish
        // StepData.MAXFISH entries, fish0 upward, each with its fish list component.
        minimapView.FlshList = Array.ConvertAll(Children(Part<Transform>(minimapView.transform, "fishList"), "fish", StepData.MAXFISH), f => f.AddComponent<UI2_BattleMiniMapFishList>());
        UI2_BattleBoatView boatView = boat.GetComponentsInChildren<UI2_BattleBoatView>(true)[0];
        boatView._eventList = EventButtons(boatView._eventGrid);   // its eight event buttons, as the lounge's
        JoyPad.UI_Joypad gear = boatView.Gear;
        // The two anchors sit beside the gear, under its parent.
        gear._transLeft = Part<Transform>(gear.transform.parent, "gearLeft"); gear._transRight = Part<Transform>(gear.transform.parent, "gearRight");
        gear.m_arrowSpriteList = new[] { Part<UISprite>(gear.transform, "UP"), Part<UISprite>(gear.transform, "DOWN"), Part<UISprite>(gear.transform, "LEFT"), Part<UISprite>(gear.transform, "RIGHT") };   // its four arrows
        Part<UI2_BattleMenuViewController>(ui, UI2_ViewCode.BATTLE_MENU.ToString());   // the top bar's menu, and its options screen
        Part<UI2_OptionViewController>(ui, UI2_ViewCode.OPTION.ToString());
        // This makes BattleResult, which BattleRanks later finds by name.
        Part<Transform>(Part<UI2_BattleResultViewController>(ui, UI2_ViewCode.BattleResult.ToString()).GetComponentsInChildren<UI2_BattleResultView>(true)[0].BtnSell.transform, "JACKPOT");   // the catch's result
        AquariumList(UI2_UIManager.Instance);   // the result's keep: the list of aquariums
        UI2_BattleCastingView cast = Part<UI2_BattleCastingViewController>(ui, UI2_ViewCode.BattleCasting.ToString()).GetComponentsInChildren<UI2_BattleCastingView>(true)[0];
        SlotLabels(Part<UI2_ItemSlotView>(cast.transform, "LEFT/BAIT/PREFAB_ITEM_ICON_2")); NameLabels(Part<UI2_ItemNameView>(cast.transform, "LEFT/BAIT/NAME/PREFAB_ITEM_NAME_1"));   // the chosen bait, and each of the list's
        Paths(cast.transform, "LEFT/BAIT/INFO/A_LEVEL/Label", "LEFT/BAIT/INFO/A_LEVEL/STAT", "LEFT/BAIT/BUTTON_BUY/Button", "LEFT/BAIT/AUTO",
            "BOTTOM/CASTING/BAIT_LIST/BUTTON/BUTTON_LEFT", "BOTTOM/CASTING/BAIT_LIST/BUTTON/BUTTON_RIGHT", "BOTTOM/CASTING/BAIT_LIST/PAGE/Label");
        // Eight bait list slots, 1 to 8, each with its select mark.
        for (int i = 1; i <= 8; i++) { SlotLabels(Part<UI2_ItemSlotView>(cast.transform, "BOTTOM/CASTING/BAIT_LIST/LIST/" + i + "/PREFAB_ITEM_ICON_1")); Paths(cast.transform, "BOTTOM/CASTING/BAIT_LIST/LIST/" + i + "/PREFAB_ITEM_ICON_1/SELECT"); }
        Paths(cast.BtnAutoMode.transform, "ON", "OFF");
        VersusBattle(ui, boatView);
        foreach (GameObject info in new[] { boatView.ChampionShipObject, cast.ChampionShipObject }) info.AddComponent<UI2_Battle_ChampionShipInfo>();   // the championship's part
        BattleRanks(ui);
        // RaidBattle finds BattleCasting by name, so it must follow the casting screen made above.
        RaidBattle(scene, ui, cast);
        Events(ui);
        CleanPoints(scene, ui, boatView.transform);
    }

    // The lounge's and the boat's eight event buttons (catch, gold, clean, sale, exp, cash, cash2, shop), each in a holder of its own
    // that its running event shows.
    static GameObject[] EventButtons(UIGrid grid)
    {
        // The buttons are returned in this order, CATCH to SHOP.
        return Array.ConvertAll(new[] { "CATCH", "GOLD", "CLEAN", "SALE", "EXP", "CASH", "CASH2", "SHOP" }, kind => Part<Transform>(grid.transform, kind + "/btnEvent").gameObject);
    }

    // The event screens: the catch event's mission (six fish, each its name, count and done mark) and the event shop.
    static void Events(Transform ui)
    {
        UI2_EventMissionViewController mission = Part<UI2_EventMissionViewController>(ui, UI2_ViewCode.EventMission.ToString());
        Transform view = ((GameObject)Get(mission, "m_view")).transform;
        ((GameObject)Get(mission, "m_btnClose")).transform.SetParent(view, false);   // its parts on its view, shown with it
        foreach (string label in new[] { "m_labelTitle", "m_labelEndTime" }) ((Component)Get(mission, label)).transform.SetParent(view, false);
        // Six fish, fish0 to fish5.
        GameObject[] fish = Children(view, "fish", 6);
        foreach (GameObject f in fish) { Part<UILabel>(f.transform, "labelName"); Part<UILabel>(f.transform, "labelCount"); Part<Transform>(f.transform, "complete"); }
        Field(mission, "m_fishList", fish);
        ShopList(ui, UI2_ViewCode.EVENT_SHOP);
    }

    // The fishing scene's clean points: the scores that fly up when the boat gathers one (three of each kind: a score, a
    // jackpot's big score), the clean shop that the stage's NPC opens, and the yacht on the player's layer, which the clean objects take.
    static void CleanPoints(FishingSceneController scene, Transform ui, Transform boatView)
    {
        // Six scores in all: SCORE0 to SCORE2, then BIGSCORE0 to BIGSCORE2.
        foreach (ScoreFlying.eType type in new[] { ScoreFlying.eType.SCORE, ScoreFlying.eType.BIGSCORE })
            for (int i = 0; i < 3; i++)
            {
                GameObject score = GameObject.Placeholder(type.ToString() + i, false);
                // Inactive, so Awake runs only on SetActive(true), after m_type is set.
                score.SetActive(false);   // its kind is set before its Awake registers it
                score.transform.SetParent(boatView, false);
                score.AddComponent<ScoreFlying>().m_type = type;
                score.SetActive(true);
            }
        ShopList(ui, UI2_ViewCode.CLEANSHOP);
        // NameToLayer looks the layer up by name.
        scene.yacht.layer = LayerMask.NameToLayer("YachtPlayer");
    }

    // The fishing scene's raid parts: the raid's under sea left unset (RaidStageLoad makes it from its prefab), the
    // casting screen's using items (a slot each of Define.CASTING_USING_ITEMCODE, the raid item first, the big fish zone detectors
    // last: each its states none, held, in use, with its count) with the screen's buy popup, and the raid battle's result (a rank
    // cell a line).
    static void RaidBattle(FishingSceneController scene, Transform ui, UI2_BattleCastingView cast)
    {
        // Destroy takes effect at the frame's end. The field is cleared at once so that the stage
        // reads as unset right away.
        UnityEngine.Object.Destroy(scene.m_raidStage); scene.m_raidStage = null;
        cast.UsingItemList = new BattleUsingItemClass[8];   // Define.CASTING_USING_ITEMCODE's eight
        for (int i = 0; i < cast.UsingItemList.Length; i++)
        {
            BattleUsingItemClass item = new BattleUsingItemClass { Btn = Part<Transform>(cast.transform, "usingItem" + i).gameObject };
            foreach (string state in new[] { "NONE", "NORMAL", "USE" }) { Part<UILabel>(item.Btn.transform, state + "/panel/NUMBER"); Part<UIIcon>(item.Btn.transform, state + "/ICON"); }
            Part<UILabel>(item.Btn.transform, "Label");
            Field(item, "m_recommendIcon", Part<Transform>(item.Btn.transform, "recommend").gameObject);
            cast.UsingItemList[i] = item;
        }
        GameObject popup = GameObject.Placeholder("shopPopup", true);   // the screen's buy popup (of the raid item too): a prefab, copied under its root
        UI2_ShopPopupView popupView = (UI2_ShopPopupView)Get(popup.AddComponent<UI2_ExShopPopupViewController>(), "m_view");
        Detail(popupView.ItemDetailInfo); Price(popupView.Price);
        // Find gets the casting screen that Fishing made before calling this.
        ui.Find(UI2_ViewCode.BattleCasting.ToString()).GetComponent<UI2_BattleCastingViewController>()._shopPopup._prefab = popup;
        CellTemplate<UI2_RankListCellViewControlloer>(Part<UI2_RaidResultViewController>(ui, UI2_ViewCode.RaidResult.ToString()).m_view.dragPanel, "rankLine");
    }

    // The fishing scene's VS parts: the boat's 1vs1 info (time left, both players' progress), the rule view (the rule,
    // its three targets, both players' target slots: none, caught, a record, locked) and the result (win, lose or draw; both players).
    static void VersusBattle(Transform ui, UI2_BattleBoatView boatView)
    {
        boatView.VSModeObject.SetActive(false);   // shown by the boat's screen in a VS game only
        UI2_Battle_1vs1Info info = boatView.VSModeObject.AddComponent<UI2_Battle_1vs1Info>();
        info.m_playerInfo = new UI2_VSModePlayInfo[2];
        for (int i = 0; i < 2; i++)
        {
            Transform p = Part<Transform>(info.transform, "player" + i);
            info.m_playerInfo[i] = new UI2_VSModePlayInfo { m_object = p.gameObject, m_labelRank = Part<UILabel>(p, "labelRank"), m_labelNicnName = Part<UILabel>(p, "labelNickName"), m_labelProgress = Part<UILabel>(p, "labelProgress") };
        }
        UI2_BattleRuleView rule = (UI2_BattleRuleView)Get(Part<UI2_BattleRuleViewController>(ui, UI2_ViewCode.VSMODE_RULE.ToString()), "m_view");
        rule.LabelTarget = new UILabel[3];
        for (int i = 0; i < 3; i++) rule.LabelTarget[i] = Part<UILabel>(rule.transform, "labelTarget" + i);
        rule.Player = new BattleRulePlayer[2];
        for (int i = 0; i < 2; i++)
        {
            Transform p = Part<Transform>(rule.transform, "player" + i);
            GameObject[] targets = new GameObject[3];
            for (int t = 0; t < 3; t++)
            {
                Transform slot = Part<Transform>(p, "target" + t);
                targets[t] = slot.gameObject;
                // The select's parts in order: none, check, size, lock.
                slot.gameObject.AddComponent<UIObjectSelect>().Init(Part<Transform>(slot, "none").gameObject, Part<Transform>(slot, "check").gameObject, Part<UILabel>(slot, "size").gameObject, Part<Transform>(slot, "lock").gameObject);
            }
            rule.Player[i] = new BattleRulePlayer { LabelNickname = Part<UILabel>(p, "labelNickname"), TargetList = targets };
        }
        UI2_1vs1ResultView result = (UI2_1vs1ResultView)Get(Part<UI2_1vs1ResultVewController>(ui, UI2_ViewCode.VSMODEResult.ToString()), "m_view");
        result.Player = new Battle1vs1ResultPlayerInfo[2];
        for (int i = 0; i < 2; i++)
        {
            Transform p = Part<Transform>(result.transform, "player" + i);
            result.Player[i] = new Battle1vs1ResultPlayerInfo { LabelWin_Lose = Part<UILabel>(p, "labelWin_Lose"), LabelName = Part<UILabel>(p, "labelName"), LabelScore = Part<UILabel>(p, "labelScore"), LabelRankScore = Part<UILabel>(p, "labelRankScore") };
        }
    }

    // The treasure mode's scene: its controller with its camera, the stage (the sea's pieces come as prefabs), the
    // player (the character and the yacht) and the kraken; made whole before any of them wakes.
    static void TreasureMode()
    {
        GameObject root = GameObject.Placeholder(typeof(TreasureModeSceneController).Name, false);
        // Inactive until everything is wired, so no component wakes early.
        root.SetActive(false);
        TreasureModeSceneController scene = root.AddComponent<TreasureModeSceneController>();
        scene.cameraObject.AddComponent<Camera>(); scene.cameraObject.AddComponent<ThirdPersonCamera_Mode>();
        scene.objStage.AddComponent<TM_Stage>();
        Part<CharacterCostumScript>(scene.objPlayer.AddComponent<TM_Player>().transform, "Avata"); Part<YachtControlScript>(scene.objPlayer.transform, "Player_MoveYaot");
        scene.objKraken.AddComponent<TM_kraken>();
        root.SetActive(true);
    }

    // The treasure mode's screens: sailing (its gear's two anchors), salvage (its parts by name), the result (its parts by
    // name, five score cells on a roll list) and the scene's mini map.
    static void TreasureUI(UI2_UIManager ui)
    {
        UI2_TMBoatModeView boat = (UI2_TMBoatModeView)Get(Part<UI2_TMBoatModeViewController>(ui.transform, UI2_ViewCode.TM_BoatMode.ToString()), "m_view");
        boat.gear._transLeft = Part<Transform>(boat.gear.transform.parent, "gearLeft"); boat.gear._transRight = Part<Transform>(boat.gear.transform.parent, "gearRight");
        boat.gear.m_arrowSpriteList = new[] { Part<UISprite>(boat.gear.transform, "UP"), Part<UISprite>(boat.gear.transform, "DOWN"), Part<UISprite>(boat.gear.transform, "LEFT"), Part<UISprite>(boat.gear.transform, "RIGHT") };
        Transform salvage = Collection(Part<UI2_TMSalvageModeViewController>(ui.transform, UI2_ViewCode.TM_Salvage.ToString())).transform;
        Part<UI2_TopStateView_Battle>(salvage, "View/TopView"); Part<UI2_TMTopAddStateView>(salvage, "View/TM_TopView");
        foreach (string part in new[] { "Resource_Repair", "Resource_Treasure", "Resource_Box" }) Paths(salvage, "View/" + part + "/Label");
        Part<UILabel>(salvage, "View/Lb_Tip");
        Paths(salvage, "View/Btn_Salvage", "View/Btn_Repair", "View/Btn_BoatMode", "View/Btn_Return", "View/RootMiniMap", "View/IndicateTarget", "View/Eff_Repair/PARTICLE_1", "View/Eff_Repair/PARTICLE_2", "View/Eff_DoSalvage/Crane");
        foreach (string eff in new[] { "Eff_Repair", "Eff_DoSalvage" }) { Part<UILabel>(salvage, "View/" + eff + "/Guage/PREFAB_PROGRESS_BAR_1/NUMBER"); Part<UISlider>(salvage, "View/" + eff + "/Guage/PREFAB_PROGRESS_BAR_1/PROGRESS_BAR"); }
        Part<UILabel>(salvage, "View/Eff_CompleteSalvage/number");
        Transform result = Collection(Part<UI2_TMResultViewController>(ui.transform, UI2_ViewCode.TM_Result.ToString())).transform;
        foreach (string label in new[] { "LB_BoxCount", "LB_TreasureObjCount", "LB_RepairObjCount", "LB_TotalScore" }) Part<UILabel>(result, "VIEW/" + label);
        Paths(result, "VIEW/SkipCollider", "VIEW/ExitBtn");
        RollList roll = Part<RollList>(result, "VIEW/ItemSlot");
        // The roll list's cellObj must already be set; the score cell view goes on it.
        GameObject cell = (GameObject)Get(roll, "cellObj");
        Transform cellParts = Collection(cell.AddComponent<UI2_ItemScoreCellView>()).transform;
        Part<UILabel>(cellParts, "LB_Score"); Reward(cellParts, "Icon"); NameLabels(Part<UI2_ItemNameView>(cellParts, "Name"));
        Part<UI2_BattleMiniMapViewController>(ui.transform, UI2_ViewCode.MINIMAP.ToString());
    }

    // The note mini-game's screen (the scene's ui_Note, the note manager's): the pool's parent, the hook with its judgement
    // clips and its perfect spot, and the notes.
    static void NoteUI(FishingSceneController scene)
    {
        CsNoteManager notes = scene.o_NoteMgr.GetComponent<CsNoteManager>();
        // The manager's own note screen is hidden and replaced by the scene's ui_Note.
        notes.m_NoteUI.SetActive(false);
        Transform n = (notes.m_NoteUI = scene.ui_Note).transform;
        Part<Transform>(n, "Clone");
        CsRunHook hook = Part<CsRunHook>(n, "Hooking/hook");
        hook.Fish = scene.fish; hook.mainCamera = scene.cameras[0];
        Animation judge = Part<Animation>(hook.transform, "hook_jud");
        // Empty clips are added to the judge's Animation, each under its own name.
        foreach (string clip in new[] { "perfect", "good", "bad", "miss" }) judge.AddClip(new AnimationClip { name = clip }, clip);
        Part<Transform>(hook.transform, "hook_jud/A_Perfect");
        Part<Animation>(Part<CsRunNoteNormal>(n, "Note/note_nor").transform, "note");   // the notes: their ring, a slide's spin
        Part<Animation>(Part<CsRunNoteTwin>(n, "Note/note_twin").transform, "note");
        foreach (string hold in new[] { "note_hold_left", "note_hold_right" }) Part<Animation>(Part<CsRunNoteHold>(n, "Note/" + hold).transform, "note");
        for (int t = 1; t <= 8; t++) Part<Animation>(Part<CsRunNoteTrap>(n, "Note/trap_" + t).transform, "note");
        foreach (string slide in new[] { "left_up_down", "right_up_down", "left_down_up", "right_down_up" })
            Paths(Part<CsRunSlide>(n, "Note/slide_short_" + slide).transform, "slide/spin/note_nor/note", "slide/spin/slide_effect");
        foreach (string mark in new[] { "T_Perfect", "T_Good", "T_Miss", "T_Bad" }) Part<Animation>(Part<CsRunNoteJudge>(n, "Note/" + mark).transform, "ani");   // the judgements, the combo
        Part<UILabel>(Part<CsLabelCombo>(n, "Note/Combo").transform, "Judge/Label");
        Part<UILabel>(Part<CsRunBattleLog>(n, "Note/BATTLE_TEXT").transform, "BATTLE_TEXT/Label");
        Part<UISlider>(Part<CsUiFishhp>(n, "UI/hp").transform, "Progress Bar");   // the fight's bars: the fish's HP, the tension, the skill, the distance
        Transform tension = Part<CsUiTensionbar>(n, "UI/Tension").transform;
        Part<Transform>(tension, "Tension"); Part<UISlider>(tension, "Progress Bar");
        Part<UISlider>(Part<CsUiSkillbar>(n, "UI/skill").transform, "Progress Bar");
        Paths(Part<CsLabelCountDistance>(n, "UI/distance").transform, "distance", "distance_max");
        Part<CsRunStop>(n, "UI/Stop"); Part<CsRunAutoFishing>(n, "UI/AUTO");
        // Only the parts made under UI up to here are hidden. HOOKING_NEW and Target, made after
        // this loop, keep their active state.
        foreach (Transform shown in n.Find("UI")) shown.gameObject.SetActive(false);   // each shown when the fight asks for it
        Part<CsRunHookAnalysis>(n, "UI/HOOKING_NEW");
        Part<Animation>(Part<CsRunReel>(n, "Landing/note_reel").transform, "REEL");   // the reeling
        Transform swing = Part<CsRunSwing>(n, "Warnning/SWING").transform;   // the swing: its reel, its two arrows' guides, its time
        Part<UILabel>(swing, "text/Label");
        Part<Animation>(swing, "note_reel/REEL").clip = new AnimationClip { name = "REEL" };
        foreach (string arrow in new[] { "Arrow_Left/Guide", "Arrow_Right/Guide" }) Part<Animation>(swing, arrow).clip = new AnimationClip { name = "Swing_guide" };
        Part<Animation>(swing, "time").clip = new AnimationClip { name = "Swing_time" };
        Part<UISprite>(Part<CsRunTarget>(n, "UI/Target").transform, "Sprite (093.psd)");
        // A new two-camera array that keeps the scene camera at index 0.
        scene.cameras = new[] { scene.cameras[0], Part<Camera>(scene.transform, "UI Camera") };   // the second: the note screen's (combos, slides)
        CsRunAutoFishing auto = n.Find("UI/AUTO").GetComponent<CsRunAutoFishing>();   // the auto button: off and on
        auto.m_btnAuto.AddComponent<UIObjectSelect>().Init(Part<Transform>(auto.m_btnAuto.transform, "OFF").gameObject, Part<Transform>(auto.m_btnAuto.transform, "ON").gameObject);
        Part<Transform>(n, "Note/fever_fish_note");   // the fever: its fish's notes; its fish jump in sets (four sets of six, a set a second,
        CsRunFever fever = notes._feverController;   // each shown a second), seen by the scene's camera
        fever._camera = scene.cameras[0];
        fever._fishCountInSet = 6; fever._delayTime = new[] { 1f }; fever._showTime = 1f;
        fever._feverSetList = new FeverSetObject[4];
        for (int s = 0; s < fever._feverSetList.Length; s++)
        {
            Transform set = Part<Transform>(fever.transform, "FeverSet" + s);
            // Set s holds fish s*6+1 to s*6+6: set 0 gets 1 to 6, set 3 gets 19 to 24. Fish 7
            // becomes "Fever_Fish_Dummy007/Fish07".
            for (int f = s * 6 + 1; f <= s * 6 + 6; f++) Part<Transform>(set, string.Format("Fever_Fish_Dummy{0:D3}/Fish{0:D2}", f));
            fever._feverSetList[s] = new FeverSetObject { _feverSetMain = set.gameObject };
        }
        Transform jewel = Part<CsRunJewelActive>(n, "Note/JEWEL_ACTIVE").transform;   // the marbles whose active skill fired: their names and images
        Part<Animation>(jewel, "JEWEL_ACTIVE").clip = new AnimationClip { name = "JEWEL_ACTIVE" };
        // Seven marble slots, 1 to 7.
        for (int j = 1; j <= 7; j++) { Part<UILabel>(jewel, "JEWEL_ACTIVE/" + j + "/GameObject/Label"); Part<UISprite>(jewel, "JEWEL_ACTIVE/" + j + "/GameObject/Sprite (016.psd)"); }
    }

    // The parts of the prefabs (art, not here) that the game finds by name or tag, by the prefab's name: a fishing stage's five
    // pieces (DA-nnn_1 the surface with its water, map plane, intro camera, start and steps' points; _2 the under sea; _3 the
    // fight's stage and spot) a yacht (AI-nnn...: its boat, fishing spot and a seat a character) a stage's mini map (M-nnn-000: its map and five steps' areas) and a big fish zone (Z-007_1: its model and effect).
    static readonly Dictionary<string, Action<Transform>> s_prefabs = new Dictionary<string, Action<Transform>>
    {
        { "DA-_1", t => {
            Tagged(t, "Stage", "Stage"); Part<EnvironmentRenderSetting>(t, "Stage/EnvironmentRenderSetting"); Part<Water>(t, "Stage/Daylight Water"); Transform plane = Part<Transform>(t, "Stage/Coordinate/Plane");
            plane.localPosition = new Vector3(-200, 0, -200); plane.localScale = new Vector3(40, 1, 40);   // the sea of the step map (data/make_step_map.py): 400 by 400 about the start
            Tagged(t, "CameraAni_T", "CameraAni_T").gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "intro" };
            Tagged(t, "StartPoint", "StartPoint");
            Part<Transform>(t, "Stage/SHOP NPC").localPosition = new Vector3(0, 0, 30);   // the clean shop's NPC
            Transform steps = Tagged(t, "StepInfo", "StepInfo");
            // The five steps sit at x = 180, 140, 100, 60 and 20.
            for (int i = 0; i < 5; i++) Part<Transform>(steps, i.ToString()).localPosition = new Vector3(180 - 40 * i, 0, 0); } },   // each in its own step of the map
        { "DA-_2", t => { Tagged(t, "UnderSea", "UnderSea"); Part<EnvironmentRenderSetting>(t, "UnderSea/EnvironmentRenderSetting"); } },
        { "DA-_3", t => { Tagged(t, "RunFish_Stage", "RunFish_Stage"); Part<Water>(t, "RunFish_Stage/Daylight Water"); Tagged(t, "RunFish_Pos", "RunFish_Pos").localPosition = new Vector3(0, -0.5f, 0); } },   // low enough that the bait, which the cast's clip (not run here) would drop, is in the water
        { "Z-", t => Paths(t, "Z-007_1", "pv") },
        { "DA-_0", t => Part<EnvironmentRenderSetting>(t, "EnvironmentRenderSetting") },   // a raid's under sea (RaidData's UnderSeaIndex)
        { "DA-_4", t => { Tagged(t, "UnderSea", "UnderSea"); Part<EnvironmentRenderSetting>(t, "UnderSea/EnvironmentRenderSetting"); } },   // a treasure sea's under sea (the treasure mode loads no second piece)
        { "Kraken_", t => { Part<Camera>(t, "Dummy/Camera"); Part<MeshRenderer>(t, "Boat_009/Boat"); } },   // the kraken's clips (appear, move, boat attack): their camera, the boat that the attack sinks
        { "M-", t => { Part<UITexture>(t, "Map"); for (int i = 1; i <= 5; i++) Part<UIObjectSelect>(t, "Area" + i); } },
        { "EA-", t => { Transform lines = Part<Animation>(t, "FishLines").transform; for (int i = 0; i < 20; i++) Part<Transform>(lines, i.ToString()); } },   // an aquarium (EA-nnn-000): its fish's swimming lines, moved by its clip
        { "CA-", t => t.gameObject.AddComponent<Animation>() },   // a fish's model (CA-nnn-nnn): its swimming clips
        { "AI-", t => {
            Part<MeshRenderer>(t, "BoatObj");
            Tagged(t, "FishingPos", "FishingPos");
            Transform seats = Tagged(t, "SeatPoint", "SeatPoint");
            // A seat is named by each character type's number as a byte, so a value 2 gives "2".
            foreach (DefineEnum.eCharacterType c in Enum.GetValues(typeof(DefineEnum.eCharacterType))) Part<Transform>(seats, ((byte)c).ToString()); } },
        { "CC-", t => { Part<Animation>(t, "Race shark"); foreach (string e in new[] { "SharkAttack", "Confuse_Shark", "Spark" }) Part<Transform>(t, "Effect/" + e).gameObject.SetActive(false); } },   // the race's shark (CC-001-000-001; -002 its end scene): its turning part with its clips, its effects
        { "HK-", t => CourseTrigger(t) },   // the race's obstacle (HK-001-000)
        { "HJ-", t => CourseTrigger(t) },   // the race's recovery item (HJ-001)
        { "POPUP_", t => { if (t.name == "POPUP_TWO_PRICE") Price((UI2_Price)Get(t.gameObject.AddComponent<UI2_TwoButtonPricePopupView>(), "m_price")); } },   // the price popup's price (Popup/POPUP_TWO_PRICE)
        { "female_", Addinfo }, { "male_", Addinfo }, { "overmale_", Addinfo },   // a character's add info (Character_Addinfo/<kind>_Addinfo)
    };

    // A character's add info: its camera points (zoom in, zoom out, bag, lounge, shop, fishing), where the profile's camera stands.
    static void Addinfo(Transform t)
    {
        CharacterAddInfoController info = t.gameObject.AddComponent<CharacterAddInfoController>();
        // One point for each slot of m_cameraTrans, named by the eCAMERATRANS value at that index.
        // The array's length decides how many are made.
        for (int i = 0; i < info.m_cameraTrans.Length; i++) info.m_cameraTrans[i] = Part<Transform>(t, ((CharacterAddInfoController.eCAMERATRANS)i).ToString());
    }

    // A race course object's trigger box: a lane wide (lanes are 3 apart), long enough that the yacht's run in a frame does not pass over it.
    static void CourseTrigger(Transform t)
    {
        BoxCollider box = t.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // 2 wide, so a box (half width 1) stays clear of a lane 3 away; 4 along the run.
        box.size = new Vector3(2, 2, 4);
    }

    // A prefab's parts by its name: the entry of its kind (the name's letters up to the dash), for a stage's piece with its number.
    static void Prefab(GameObject prefab)
    {
        string name = prefab.name;
        int dash = name.IndexOf('-'), piece = name.LastIndexOf('_');
        Action<Transform> parts;
        // "DA-012_1" tries "DA-_1"; "Z-007_1" has no "Z-_1" entry and falls back to "Z-";
        // "CC-001-000-001" gives "CC-". A name without a dash, such as "POPUP_TWO_PRICE", is
        // looked up up to its first underscore, "POPUP_". A name starting with a dash matches
        // nothing.
        if (dash > 0 && (s_prefabs.TryGetValue(name.Substring(0, dash + 1) + (piece > dash ? name.Substring(piece) : ""), out parts) || s_prefabs.TryGetValue(name.Substring(0, dash + 1), out parts)))
            parts(prefab.transform);
        else if (dash < 0 && s_prefabs.TryGetValue(name.Substring(0, name.IndexOf('_') + 1), out parts)) parts(prefab.transform);   // a kind without a dash: up to the underscore
    }

    static void Paths(Transform root, params string[] paths)
    {
        foreach (string path in paths) Part<Transform>(root, path);
    }

    static Transform Tagged(Transform root, string path, string tag)
    {
        Transform part = Part<Transform>(root, path);
        // The tag must be defined in the project's tags; Unity refuses an unknown one.
        part.gameObject.tag = tag;
        return part;
    }

    // The player's yacht's animation clips (run, crashes, the end) as the racing scene's yacht holds them.
    static void YachtClips(RacingYachtController yacht)
    {
        // The clips are empty and carry only their names.
        yacht.a_Clip = new RacingYachtController.AClip { _go = new AnimationClip { name = "go" }, _crushRight = new AnimationClip { name = "crushRight" },
            _crushLeft = new AnimationClip { name = "crushLeft" }, _crushByShark = new AnimationClip { name = "crushByShark" }, _endBoat = new AnimationClip { name = "endBoat" } };
        Transform t = yacht.transform;   // and its effects (collision, smoke, speed-up, recovery, waves)
        yacht.effects = new RacingYachtController.Effects { e_Collision = Part<Transform>(t, "e_Collision").gameObject, e_Smoke50 = Part<Transform>(t, "e_Smoke50").gameObject,
            e_Smoke25 = Part<Transform>(t, "e_Smoke25").gameObject, e_SpeedUp = Part<Transform>(t, "e_SpeedUp").gameObject, e_RecoveryHP = Part<Transform>(t, "e_RecoveryHP").gameObject,
            e_Wave_F = Part<Transform>(t, "e_Wave_F").gameObject, e_Wave_B = Part<Transform>(t, "e_Wave_B").gameObject, e_Wave_L = Part<Transform>(t, "e_Wave_L").gameObject, e_Wave_R = Part<Transform>(t, "e_Wave_R").gameObject };
        // Unity sends trigger contacts only where one of the two colliders has a Rigidbody.
        // Kinematic, so physics never moves the yacht.
        t.gameObject.AddComponent<Rigidbody>().isKinematic = true;   // the body that takes its boat's trigger contacts (obstacles, recovery items)
        // DestroyImmediate removes the old boat at once instead of at the frame's end.
        UnityEngine.Object.DestroyImmediate(yacht.cur_yacht); yacht.cur_yacht = null; Part<Transform>(t, "Anim/boat_Player");   // the worn yacht's boat is made at run time, under its anchor
    }

    static T Part<T>(Transform root, string path) where T : Component
    {
        string[] names = path.Split('/');
        for (int i = 0; i < names.Length; i++)
        {
            // Find with a single name looks only among direct children, and it finds inactive ones
            // too. A missing level of the path is made, so "a/b" can make both.
            Transform child = root.Find(names[i]);
            if (child == null) (child = GameObject.Placeholder(names[i], false).transform).SetParent(root, false);
            root = child;
        }
        // For Transform, the object's own transform is always returned.
        return root.gameObject.GetComponent<T>() ?? root.gameObject.AddComponent<T>();
    }

    static void Field(object target, string name, object value)
    {
        // Same lookup as Get. The value has to be assignable to the field's type.
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }

    // Character select's stage: its two characters (1p, 2p), each dressed by its CharacterCostumScript.
    static void CharacterSelect(MainLoungeSceneController scene)
    {
        // The select controller is private to MainLoungeSceneController, so it is read through
        // that type.
        CharacterSelectLoungeController select = (CharacterSelectLoungeController)typeof(MainLoungeSceneController).GetField("m_characterSelectController", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(scene);
        Field(select, "m_characterList", new[] { Part<CharacterCostumScript>(select.transform, "character1"), Part<CharacterCostumScript>(select.transform, "character2") });
    }

    static GameObject[] Children(Transform parent, string name, int count)
    {
        // The children are always made fresh, named name0 to name(count-1). A count of 0 gives an
        // empty array.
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
        // An unknown scene name returns false and makes nothing.
        if (!s_scenes.TryGetValue(name, out build)) return false;
        build();
        return true;
    }

    public static void Boot()
    {
        // The hooks are set before LoadLevel so that the first scene's load can already use them.
        PlayerLoop.SceneNames = Names;
        PlayerLoop.SceneBuilder = Build;
        PlayerLoop.PrefabBuilder = Prefab;
        Application.LoadLevel(Names[0]);
        PlayerLoop.Frame();
    }
}
