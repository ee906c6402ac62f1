/*
 * Tests for each player-facing feature of the level scene. Each test feeds text commands through
 * Step and then checks singletons, inventories and UI text. Every test class instance rebuilds the
 * scene in the SceneTests constructor, so each test starts from the same state: 1000 money, 300
 * state points, a shed holding 3 vodka and 1 bread, and the clock at 6:00 on day one. Some tests
 * change static key bindings or quality settings and set them back before they end.
 */
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh level scene from the example, driven by its typed commands.
/// </summary>
public abstract class SceneTests
{
    /// <summary>
    /// Rebuilt for every test, because xUnit constructs a new test class instance per test.
    /// </summary>
    protected LevelScene s;

    protected SceneTests()
    {
        // The loaded asset is discarded; only the call runs before the scene is built.
        Resources.Load<GameSettings>("GameSettings");
        s = LevelScene.Build();
        // Runs one player-loop frame so the freshly built scene has ticked once before any
        // command.
        PlayerLoop.Frame(0);
    }

    protected void Step(string line) { Program.Step(s, line); }
    protected static Funds funds { get { return BehaviourSingleton<Funds>.instance; } }
    protected static Inventory<InventoryItemBase> bag { get { return BehaviourSingleton<Player>.instance.inventory; } }
    /// <summary>
    /// Each row reads as "count name", for example "1 Vodka", in the bag view's display order.
    /// </summary>
    protected string[] BagRows() { return s.bag.InventoryItems.Select(v => v.m_CountText.text + " " + v.m_NameText.text).ToArray(); }
    /// <summary>
    /// The same "count name" rows, gathered from the open container's child item views.
    /// </summary>
    protected string[] BoxRows() { return s.box.GetComponentsInChildren<PropsInventoryItemView>().Select(v => v.m_CountText.text + " " + v.m_NameText.text).ToArray(); }
    protected bool Active(Button button) { return button.gameObject.activeInHierarchy; }
    /// <summary>
    /// Single throws if the quest has no condition of that name, or more than one.
    /// </summary>
    protected bool Done(string condition) { return BehaviourSingleton<QuestManager>.instance.m_Conditions.Single(c => c.name == condition).done; }
}

/// <summary>
/// One test for each feature the game offers.
/// </summary>
public class FeatureTests : SceneTests
{
    [Fact]
    public void BalanceAssetsFollowTheDifficulty()
    {
        var settings = Resources.Load<GameSettings>("GameSettings");
        Assert.Same(settings, BalanceSingleton<GameSettings>.instance);
        // Besides the version string, this checks that the GameSettings asset is the same instance
        // the balance singleton serves.
        Assert.Equal("1.2.30", Resources.Load<GameVersion>("GameVersion").MakeVersionString());
        Assert.Equal(480f, settings.timeKoefficient);
        // An unknown dialogue variable yields -1.
        Assert.Equal(-1f, settings.FindDialogueVar("nobody"));
        Assert.Equal(new object[] { 100, 5f, "money" }, new object[] { settings.HealthCost, settings.FindDialogueVar("trust"), settings.BlackmailPaidItem.name });
        Step("mode 1");
        // Mode 1 swaps in other balance values: health cost drops from 100 to 50 and trust rises
        // from 5 to 8.
        Assert.Equal(new object[] { 50, 8f, 0.75f }, new object[] { settings.HealthCost, settings.FindDialogueVar("trust"), settings.ForbiddenPriceCoefPlayer });
    }

    [Fact]
    public void FundsKeepDailyTotalsUntilTheNextDay()
    {
        Step("send funds AddQuestMoney 100");
        Step("send funds AddReportMoney -30");
        Step("send funds AddDialogueSP -20");
        Step("send funds AddDossierSP 15");
        // Money is 1000 + 100 - 30 = 1070 and state points 300 - 20 + 15 = 295. Negative amounts
        // are counted as positive daily costs.
        Assert.Equal(new[] { 1070, 295, 100, 30, 15, 20 }, new[] { funds.Money, funds.StatePoints, funds.dailyProfitMoney, funds.dailyCostsMoney, funds.dailyProfitSP, funds.dailyCostsSP });
        var gui = BehaviourSingleton<SceneGui>.instance;
        // The scene GUI mirrors the new totals as text.
        Assert.Equal(new[] { "1070", "295" }, new[] { gui.m_MoneyText.text, gui.m_StatePointsText.text });
        Step("wait 120");
        // Waiting 120 crosses into the next day, which zeroes all four daily totals.
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { funds.dailyProfitMoney, funds.dailyCostsMoney, funds.dailyProfitSP, funds.dailyCostsSP });
    }

    [Fact]
    public void SaveAndLoadRestoreFundsFlagsBagAndContainer()
    {
        var file = Path.GetTempFileName();
        Step("click shed");
        Step("click box_rows/vodka");
        Step("click take");
        Step("send funds AddQuestMoney 70");
        s.agit.NpcCollider.enabled = false;
        // Snapshot: 1070 money, NPC collider disabled, 1 vodka in the bag, and 2 vodka with 1
        // bread in the shed.
        Step("save " + file);
        Step("click box_rows/vodka");
        Step("click take_all");
        Step("send funds AddQuestMoney -500");
        s.agit.NpcCollider.enabled = true;
        // Everything changed after the save (taking all items, spending 500, re-enabling the
        // collider) must be undone by the load.
        Step("load " + file);
        Assert.Equal(1070, funds.Money);
        Assert.False(s.agit.NpcCollider.enabled);
        Assert.Equal(new[] { "1 Vodka" }, BagRows());
        Assert.Equal(new[] { 2, 1 }, new[] { s.shed.Inventory.Find("vodka").count, s.shed.Inventory.Find("bread").count });
    }

    [Fact]
    public void TheClockRunsUnlessTheBagIsOpenAndStartsEachDay()
    {
        var time = BehaviourSingleton<TimeManager>.instance;
        Step("wait 10");
        // 10 wait units advance the clock by 4800 seconds from the 6:00 start, which matches 10 ×
        // the timeKoefficient of 480.
        Assert.Equal(6 * 3600 + 4800, time.seconds);
        Step("click bag_button");
        Step("wait 10");
        // With the bag open the clock does not advance at all.
        Assert.Equal(6 * 3600 + 4800, time.seconds);
        Step("click bag_close");
        Assert.False(Done("begin_day_2"));
        Step("wait 110");
        // After 120 units in total the day rolls over to day 2 and the clock resets to 6:00.
        Assert.Equal(new[] { 2f, 6 * 3600 }, new[] { time.day, time.seconds });
        Assert.True(Done("begin_day_2"));
    }

    [Fact]
    public void TheBagOpensShowsRowsAndDescriptionsAndTakesDrops()
    {
        Step("click bag_button");
        // Opening the bag pushes it onto the closeable-window stack.
        Assert.Equal(new[] { "bag" }, CloseableWindowsStack.windows.Select(w => w.name));
        Step("click bag_close");
        Assert.False(s.bag.m_Animator.GetBool("visible"));
        Step("click shed");
        // Dragging a container row onto the bag moves a single unit.
        Step("drag box_rows/vodka bag");
        Assert.Equal(new[] { "1 Vodka" }, BagRows());
        Step("click bag_rows/vodka");
        Assert.Equal("Vodka", s.bag.Description.m_ItemName.text);
        Assert.True(s.bag.Description.gameObject.activeSelf);
        // A second click on the same row hides the description again; hovering over the row shows
        // it once more.
        Step("click bag_rows/vodka");
        Assert.False(s.bag.Description.gameObject.activeSelf);
        s.bag.InventoryItems[0].OnPointerEnter();
        Assert.True(s.bag.Description.gameObject.activeSelf);
    }

    [Fact]
    public void AContainerOpensAndItsItemsMoveBothWays()
    {
        Step("click shed");
        Assert.Equal("shed", s.box.m_Title.text);
        // OrderBy on the third character sorts by the first letter of the name ('B' before 'V'),
        // which only holds while counts are single digits.
        Assert.Equal(new[] { "1 Bread", "3 Vodka" }, BoxRows().OrderBy(r => r[2]));
        Step("click box_rows/vodka");
        // A container with no owner offers Take, not Steal.
        Assert.True(Active(s.box.m_Description.TakeButton) && !Active(s.box.m_Description.StealButton));
        Step("click take");
        // Box rows come first, then bag rows: one unit has moved out of the shed's 3 vodka.
        Assert.Equal(new[] { "2 Vodka", "1 Vodka" }, BoxRows().Where(r => r.EndsWith("Vodka")).Concat(BagRows()));
        Assert.True(Done("take_vodka"));
        Step("drag bag_rows/vodka box");
        Assert.True(Done("put_back_vodka"));
        Assert.Equal(3, s.shed.Inventory.Find("vodka").count);
        // The Take All button stays hidden until a row is selected again.
        Assert.False(Active(s.box.m_Description.TakeAllButton));
        Step("click box_rows/vodka");
        Step("click take_all");
        // Take All empties the shed and merges every stack into the bag.
        Assert.Equal(0, s.shed.Inventory.Count);
        Assert.Equal(new[] { 1, 3 }, new[] { bag.Find("bread").count, bag.Find("vodka").count });
        // Escape closes the container window.
        Step("Escape");
        Assert.False(s.box.gameObject.activeSelf);
    }

    [Fact]
    public void AClueGoesIntoTheDossierAndOpensTheBook()
    {
        Step("click wardrobe");
        var letter = s.box.GetComponentsInChildren<PropsInventoryItemView>().Single(v => v.item.name == "letter");
        // A clue item is marked with an exclamation sign in the container.
        Assert.True(letter.m_Exclamation.activeSelf);
        Step("click box_rows/letter");
        Assert.Equal("The letter names a meeting place", s.box.m_Description.m_Info.text);
        Step("click info");
        // Filing the clue adds 20 state points to the starting 300.
        Assert.Equal(320, funds.StatePoints);
        Assert.True(BehaviourSingleton<Dossier>.instance.GetDossier(s.resident).HasItem(letter.item));
        var book = BehaviourSingleton<Book>.instance;
        Assert.True(book.m_Book.activeSelf && book.m_DossierPage.activeSelf);
        Assert.Equal("resident: letter", book.m_DossierText.text);
        // Once filed, the info button is hidden.
        Assert.False(s.box.m_Description.m_Info.gameObject.activeSelf);
    }

    [Fact]
    public void InAResidentsContainerTakingIsStealing()
    {
        Step("click wardrobe");
        // In a resident's container Take All is hidden and Steal replaces Take.
        Assert.False(Active(s.box.m_Description.TakeAllButton));
        Step("click box_rows/bread");
        Assert.True(Active(s.box.m_Description.StealButton) && !Active(s.box.m_Description.TakeButton));
        Step("click steal");
        Assert.Equal(1, bag.Find("bread").count);
    }

    [Fact]
    public void SellingPaysThePriceLoweredForForbiddenItems()
    {
        Step("click shed");
        Step("click take_all");
        Step("Escape");
        Step("click shop_button");
        var vodka = s.bag.InventoryItems.Single(v => v.item.name == "vodka");
        Assert.Equal("30", vodka.PriceText[0].text);
        Step("publish");
        // Publishing forbids vodka, halving its sale price from 30 to 15, so selling one unit
        // brings money to 1000 + 15.
        Assert.Equal("15", vodka.PriceText[0].text);
        Step("click bag_rows/vodka/sell");
        Assert.Equal(1015, funds.Money);
        // The sold unit moves into the resident's sale stock.
        Assert.Equal(new[] { 1, 2 }, new[] { s.resident.SaleItems.Find("vodka").count, bag.Find("vodka").count });
        Step("Escape");
        // Closing the shop hides the price display on the bag rows.
        Assert.False(vodka.m_PriceContainer.activeSelf);
    }

    [Fact]
    public void PresentingHandsOneUnitAndTheReactionFollowsTheNeed()
    {
        Step("click shed");
        Step("click take_all");
        var bread = bag.Find("bread");
        // Before presenting, the resident reacts with 1 to bread and 0 to vodka.
        Assert.Equal(new[] { 1, 0 }, new[] { bread.GetPresentReaction(s.resident), bag.Find("vodka").GetPresentReaction(s.resident) });
        Step("present bread");
        // Presenting takes one unit; with only one bread held, the stack disappears from the bag.
        Assert.Null(bag.Find("bread"));
        // The reaction to bread changes to 2 after it has been presented.
        Assert.Equal(2, bread.GetPresentReaction(s.resident));
    }

    [Fact]
    public void AKeyBinderCapturesTheNextKeyAndEscapeCancels()
    {
        Assert.Equal(new[] { KeyCode.Mouse0, KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D }, KB.keys.Values);
        Step("click shed");
        Step("click keybinder");
        // Escape while the binder waits for a key cancels the capture but leaves the container
        // open.
        Step("Escape");
        Assert.True(s.box.gameObject.activeSelf);
        Assert.Equal(KeyCode.W, KB.KC(KB.KeyTypes.CameraUp));
        Step("");
        Step("click keybinder");
        Step("E");
        Assert.Equal(KeyCode.E, KB.KC(KB.KeyTypes.CameraUp));
        Step("");
        Assert.Equal("E", s.binder.GetComponentInChildren<Text>().text);
        // KB bindings are static, so W is restored for the tests that follow.
        KB.BindKey(KB.KeyTypes.CameraUp, KeyCode.W);
    }

    [Fact]
    public void EscapeClosesTheTopWindow()
    {
        Step("click bag_button");
        Step("click shop_button");
        Step("Escape");
        Assert.False(s.shop.gameObject.activeSelf);
        // Escape closes the shop, the top window; the bag goes with it, leaving the stack empty.
        Assert.Empty(CloseableWindowsStack.windows);
    }

    [Fact]
    public void QualityLevelsSwitchTheImageEffects()
    {
        Step("LeftShift+Q");
        Step("LeftShift+Q");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // After two LeftShift+Q steps the level is 1, where only antialiasing stays enabled.
        Assert.Equal(new[] { true, false, false, false, false }, new MonoBehaviour[] { s.camera.GetComponent<Antialiasing>(), s.camera.GetComponent<VignetteAndChromaticAberration>(),
            s.camera.GetComponent<ScreenSpaceAmbientOcclusion>(), s.camera.GetComponent<ScreenSpaceAmbientObscurance>(), s.camera.GetComponent<Bloom>() }.Select(e => e.enabled));
        Step("LeftControl+Q");
        Step("LeftControl+Q");
        // Two LeftControl+Q steps raise the quality far enough to turn bloom back on.
        Assert.True(s.camera.GetComponent<Bloom>().enabled);
        QualityManager.EnableVSync(true);
        Assert.Equal(1, QualitySettings.vSyncCount);
        // VSync is switched off again because quality settings are global.
        QualityManager.EnableVSync(false);
    }

    [Fact]
    public void AnimatorStatesUnlockRelayAndLoad()
    {
        Step("click shed");
        Assert.True(s.bag.m_Blackout.activeSelf);
        Step("set bag visible_with_another false");
        // Setting animator parameters through Step drives the UI: the bag's blackout hides and the
        // box deactivates.
        Assert.False(s.bag.m_Blackout.activeSelf);
        Step("set box visible false");
        Assert.False(s.box.gameObject.activeSelf);
        var events = new System.Collections.Generic.List<string>();
        var callbacks = s.trophy.GetComponent<AnimatorCallbacks>();
        callbacks.StateEnterEvent.AddListener(id => events.Add("enter " + id));
        callbacks.StateExitEvent.AddListener(id => events.Add("exit " + id));
        Step("mode 1");
        Step("set trophy end true");
        bool easy, plain;
        SteamUserStats.GetAchievement("FINALE_EASY", out easy);
        SteamUserStats.GetAchievement("FINALE", out plain);
        // In mode 1 the finale unlocks only the easy-mode achievement.
        Assert.True(easy && !plain);
        // State callbacks fire as exit of the old state, then enter of the new one.
        Assert.Equal(new[] { "exit idle", "enter end" }, events);
        // Reaching the end state also loads the finale scene.
        Assert.Equal("finale", SceneManager.loadedScene);
    }

    [Fact]
    public void QuitLoadsTheMainMenu()
    {
        Step("click quit");
        Assert.Equal("main_menu", SceneManager.loadedScene);
    }

    [Fact]
    public void DraggingARowDoesNotScrollItsList()
    {
        Step("click shed");
        Step("drag box_rows/bread bag");
        // The container list's content must stay at y = 0 while a row is dragged out of it.
        Assert.Equal(0f, s.box.GetComponentInChildren<ScrollRect>().contentPosition.y);
    }
}
