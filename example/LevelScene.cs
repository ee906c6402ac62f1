/*
 * Builds the level in code: managers, camera, bag and box windows, a flat with its resident and
 * props, a key binder, an animated trophy and an agit machine all sit under one root. Build fills
 * each inspector field and wires the UnityEvents, then turns the root on. The static helpers below
 * make the objects, add components, wire buttons and create the assets the fields point to: quest
 * conditions, item clones, NPC actions and state callbacks. The LevelScene it returns keeps direct
 * references to the parts Program drives and reports on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The level scene as Unity's editor would hold it: the objects, their components and inspector
/// fields, and the UnityEvents wired between them. Row prefabs are inactive objects outside it.
/// </summary>
public class LevelScene
{
    /// <summary>
    /// The fields hold the components Program steps and reads back; Build fills each one before it
    /// returns.
    /// </summary>
    public InventoryWindow bag;
    public PropsInventoryWindow box;
    public SearchableProps wardrobe;
    public SearchableProps shed;
    public Npc resident;
    public Directive directive;
    public NpcShopWindow shop;
    public KeyBinder binder;
    public Animator trophy;
    public Camera camera;
    public SaveLoadAgitMachine agit;

    /// <summary>
    /// Loads the level: the scene that was there is unloaded first.
    /// </summary>
    public static LevelScene Build()
    {
        SceneManager.LoadSceneAsync("level");
        var scene = new LevelScene();
        var root = new GameObject("scene");
        // The root stays inactive while it is being built. Unity defers Awake and OnEnable on
        // objects under an inactive parent, so no component starts up with fields Build has not
        // yet set. The root is switched on at the very end.
        root.SetActive(false);

        var managers = Make("managers", root);
        // Funds, player, agit and each props get a fixed UniqueId string. Props uses the object's
        // name, so every props name must differ.
        Add<Funds>("funds", managers).gameObject.AddComponent<UniqueId>().Id = "funds";
        Add<TimeManager>("time", managers);
        var level = Add<Level>("level", managers);
        var quests = Add<QuestManager>("quests", managers);
        // Day 2 meets this condition because BeginDayCondition.Check compares args[0] with Day.
        quests.m_Conditions.Add(Condition<BeginDayCondition>("begin_day_2", c => c.Day = 2));
        // The two TakeObjectCondition assets share the vodka template and differ only in
        // Direction, which is -1 here and 1 below.
        quests.m_Conditions.Add(Condition<TakeObjectCondition>("take_vodka", c => { c.Item = InventoryItemBase.FindItem("vodka"); c.Direction = -1; }));
        quests.m_Conditions.Add(Condition<TakeObjectCondition>("put_back_vodka", c => { c.Item = InventoryItemBase.FindItem("vodka"); c.Direction = 1; }));
        Add<Player>("player", managers).gameObject.AddComponent<UniqueId>().Id = "player";
        Add<Directives>("directives", managers);
        scene.directive = ScriptableObject.CreateInstance<Directive>();
        // The directive does nothing until the publish command adds it to
        // Directives.publishedDirectives. The match there is by asset name, so this template also
        // covers the cloned vodka stacked in the shed.
        scene.directive.ForbiddenObjects = new[] { new Directive.ForbiddenObject { Object = InventoryItemBase.FindItem("vodka") } };
        Add<Dossier>("dossier", managers);
        var book = Add<Book>("book", managers);
        // The book window, its dossier page and the new-info mark start hidden; Book.Show,
        // OpenDossierPage and OnAddDossierInfo turn them on and off.
        book.m_Book = Make("book_window", book.gameObject, false);
        book.m_DossierPage = Make("dossier_page", book.m_Book, false);
        book.m_DossierText = Add<Text>("dossier_text", book.m_DossierPage);
        book.m_NewInfoMark = Make("new_info", book.gameObject, false);
        var gui = Add<SceneGui>("gui", managers);
        gui.gameObject.AddComponent<ToggleGroup>();
        gui.m_MoneyText = Add<Text>("money_text", gui.gameObject);
        gui.m_StatePointsText = Add<Text>("sp_text", gui.gameObject);
        Add<SaveLoadController>("save_load", managers).m_LoadingCircle = Make("loading", managers, false);
        Add<CloseableWindowsStack>("windows", managers);
        Add<EventSystem>("event_system", managers);
        // The fired window starts hidden. FiredWindow.Show finds this component, sets its text and
        // activates m_Window.
        var fired = Add<FiredWindow>("fired", managers);
        fired.m_Window = Make("fired_window", fired.gameObject, false);
        fired.m_Text = Add<Text>("fired_text", fired.m_Window);

        var camera = Make("camera", root);
        // Status counts the enabled components on this camera whose type is in the
        // UnityStandardAssets.ImageEffects namespace.
        scene.camera = camera.AddComponent<Camera>();
        camera.AddComponent<QualityManager>();
        camera.AddComponent<Antialiasing>();
        camera.AddComponent<VignetteAndChromaticAberration>();
        camera.AddComponent<ScreenSpaceAmbientOcclusion>();
        camera.AddComponent<ScreenSpaceAmbientObscurance>();
        camera.AddComponent<Bloom>();

        var shopObject = Make("shop", root, false);
        scene.shop = shopObject.AddComponent<NpcShopWindow>();
        // Escape calls onClose only while this CloseableWindow is on the stack, which happens
        // through AddToStack.
        shopObject.AddComponent<CloseableWindow>().onClose.AddListener(scene.shop.Close);

        var bagButton = Add<Button>("bag_button", root);
        scene.bag = Add<InventoryWindow>("bag", root);
        var bag = scene.bag.gameObject;
        scene.bag.m_OpenButtonAnimator = bagButton.gameObject.AddComponent<Animator>();
        bagButton.onClick.AddListener(() => scene.bag.Show(true));
        scene.bag.m_Animator = bag.AddComponent<Animator>();
        // The bag is hidden only when both bools are false. Status reads the same two bools to
        // decide whether to list the bag.
        scene.bag.m_Animator.AddState("hidden", a => !a.GetBool("visible") && !a.GetBool("visible_with_another"));
        scene.bag.m_Animator.AddState("visible", a => a.GetBool("visible"));
        scene.bag.m_Animator.AddState("visible_with_another", a => a.GetBool("visible_with_another"), ScriptableObject.CreateInstance<OnOffToggle>());
        bag.AddComponent<CloseableWindow>().onClose.AddListener(() => scene.bag.Show(false));
        scene.bag.m_CloseButton = Button("bag_close", bag, () => scene.bag.Show(false));
        scene.bag.m_Blackout = Make("blackout", bag, false);
        scene.bag.m_SelectEffect = Add<Outline>("bag_highlight", bag);
        scene.bag.m_SelectEffect.enabled = false;
        scene.bag.FlyTarget = bag.transform;
        // Rows are created under the list's own transform, and the list sits under the scroll
        // object. This is the chain Program.Drag climbs with GetComponentInParent to reach the
        // ScrollRect.
        scene.bag.m_ItemsList = Add<ListView>("bag_rows", Add<NotDragableScrollRect>("bag_scroll", bag).gameObject);
        scene.bag.m_ItemsList.m_Content = scene.bag.m_ItemsList.transform;
        scene.bag.Description = Add<ItemDescription>("bag_description", bag);
        scene.bag.Description.m_ItemName = Add<Text>("bag_item_name", scene.bag.Description.gameObject);
        scene.bag.Description.m_Descr = Add<Text>("bag_item_text", scene.bag.Description.gameObject);

        // The row prefab has no parent and starts inactive, so it stays outside the scene.
        // ListView clones it, runs the init callback and only then activates the clone.
        var bagRow = Make("bag_row", null, false);
        var view = bagRow.AddComponent<InventoryItemView>();
        view.m_SelectButton = bagRow.AddComponent<Toggle>();
        view.m_SelectButton.onValueChanged.AddListener(view.OnClick);
        view.m_Image = bagRow.AddComponent<Image>();
        view.m_CountText = Add<Text>("count", bagRow);
        view.m_CountImage = Make("count_image", bagRow);
        view.m_NameText = Add<Text>("name", bagRow);
        view.m_PriceContainer = Make("price", bagRow, false);
        view.PriceText = new[] { Add<Text>("price_text", view.m_PriceContainer) };
        // The sell button is kept as a GameObject and starts inactive, so the row shows no sale
        // action until that object is turned on.
        view.m_BuyButton = Button("sell", bagRow, view.OnBuyClick).gameObject;
        view.m_BuyButton.SetActive(false);
        view.ShopWindow = scene.shop;
        scene.bag.m_ItemsList.m_Prefab = bagRow;

        var box = Make("box", root, false);
        scene.box = box.AddComponent<PropsInventoryWindow>();
        var boxAnimator = box.AddComponent<Animator>();
        // Each state adds two NotifyAnimationState events, for the start and the end of the
        // transition.
        boxAnimator.AddState("hidden", a => !a.GetBool("visible"))
            .AddEvent("NotifyAnimationState", "start_hide").AddEvent("NotifyAnimationState", "end_hide");
        boxAnimator.AddState("show", a => a.GetBool("visible"))
            .AddEvent("NotifyAnimationState", "start_show").AddEvent("NotifyAnimationState", "end_show");
        scene.box.m_AnimationController = box.AddComponent<ToggleAnimationController>();
        scene.box.m_AnimationController.m_Animator = boxAnimator;
        box.AddComponent<CloseableWindow>().onClose.AddListener(scene.box.Close);
        scene.box.m_Title = Add<Text>("box_title", box);
        scene.box.m_SelectEffect = Add<Outline>("box_highlight", box);
        scene.box.m_SelectEffect.enabled = false;
        scene.box.m_ItemsList = Add<ListView>("box_rows", Add<NotDragableScrollRect>("box_scroll", box).gameObject);
        scene.box.m_ItemsList.m_Content = scene.box.m_ItemsList.transform;
        var description = Add<PropsItemDescription>("box_description", box);
        scene.box.m_Description = description;
        var panel = description.gameObject;
        description.m_ItemName = Add<Text>("box_item_name", panel);
        description.m_Descr = Add<Text>("box_item_text", panel);
        description.m_Info = Add<Text>("info", panel);
        // HyperLink forwards a click to OnInfoClick only while the component is enabled.
        description.m_Info.gameObject.AddComponent<HyperLink>().onClick.AddListener(description.OnInfoClick);
        description.UnderlineEffect = Make("underline", panel);
        description.TakeButton = Button("take", panel, description.OnTakeClick);
        // Steal and take both call OnTakeClick.
        description.StealButton = Button("steal", panel, description.OnTakeClick);
        // Take-all hangs on the box itself, not on the description panel. It stays visible when
        // the panel is hidden, and Status lists it on its own.
        description.TakeAllButton = Button("take_all", box, scene.box.TakeAll);
        var infoAnimator = panel.AddComponent<Animator>();
        infoAnimator.AddState("idle", a => !a.GetBool("clicked"));
        // Entering the clicked state raises OnInfoAnimationFinished.
        infoAnimator.AddState("clicked", a => a.GetBool("clicked")).AddEvent("OnInfoAnimationFinished");

        var boxRow = Make("box_row", null, false);
        var row = boxRow.AddComponent<PropsInventoryItemView>();
        row.m_Toggle = boxRow.AddComponent<Toggle>();
        row.m_Toggle.onValueChanged.AddListener(row.OnClick);
        // The props row takes an array of images, while the bag row has a single m_Image.
        row.m_Images = new[] { boxRow.AddComponent<Image>() };
        row.m_CountText = Add<Text>("count", boxRow);
        row.m_CountImage = Make("count_image", boxRow);
        row.m_NameText = Add<Text>("name", boxRow);
        row.m_Exclamation = Make("exclamation", boxRow, false);
        scene.box.m_ItemsList.m_Prefab = boxRow;

        // The wardrobe sits inside the flat and has its Apartment set. The shed hangs from the
        // root and has no apartment.
        var flat = Add<Apartment>("flat", root);
        scene.resident = Add<Npc>("resident", flat.gameObject);
        var residentCollider = scene.resident.gameObject.AddComponent<BoxCollider>();
        flat.roomers = new[] { scene.resident };
        // Both actions point to item templates, not clones: the resident's usual action expends
        // bread, and its interest action expends a letter.
        scene.resident.ActionsList.UsualActions.Add(Action("bread"));
        scene.resident.Data.Interests.Add(new Npc.NpcInterest { Actions = { Action("letter") } });
        // Each Item call clones a template with its own count, so the wardrobe's 2 bread and the
        // shed's 1 bread are separate objects.
        scene.wardrobe = Props("wardrobe", flat.gameObject, scene.box, Item("letter", 1), Item("bread", 2), Item("radio", 1));
        scene.wardrobe.Apartment = flat;
        scene.shed = Props("shed", root, scene.box, Item("vodka", 3), Item("bread", 1));
        Button("shop_button", root, () => scene.shop.Show(scene.resident));

        var binder = Add<Button>("keybinder", root).gameObject;
        Add<Text>("keybinder_text", binder);
        scene.binder = binder.AddComponent<KeyBinder>();
        // Status prints this Type followed by the text of the binder's child Text.
        scene.binder.Type = KB.KeyTypes.CameraUp;

        var trophy = Make("trophy", root);
        scene.trophy = trophy.AddComponent<Animator>();
        var callbacks = trophy.AddComponent<AnimatorCallbacks>();
        // The events are created here before the listeners are added, and each one logs the id of
        // the state it enters or leaves.
        callbacks.StateEnterEvent = new UnityEvent<string>();
        callbacks.StateEnterEvent.AddListener(id => Debug.Log("Entered state " + id));
        callbacks.StateExitEvent = new UnityEvent<string>();
        callbacks.StateExitEvent.AddListener(id => Debug.Log("Left state " + id));
        var achievement = ScriptableObject.CreateInstance<AnimatorAchievement>();
        achievement.AchievementId = "FINALE";
        achievement.OverriddenIds = new[] { "FINALE_NORMAL", "FINALE_EASY" };
        var loader = ScriptableObject.CreateInstance<AnimatorSceneLoader>();
        loader.SceneId = "finale";
        scene.trophy.AddState("idle", a => !a.GetBool("end"), Callback("idle"));
        // The end state carries the FINALE achievement with its two overridden ids, its own
        // callback, and a loader whose SceneId is finale. Idle carries only its callback.
        scene.trophy.AddState("end", a => a.GetBool("end"), achievement, Callback("end"), loader);

        var agit = Make("agit", root);
        scene.agit = agit.AddComponent<SaveLoadAgitMachine>();
        agit.AddComponent<UniqueId>().Id = "agit";
        scene.agit.Props = scene.wardrobe;
        // Props has already added the wardrobe's BoxCollider, so GetComponent finds it here. The
        // resident's collider was kept from when it was added.
        scene.agit.PropsCollider = scene.wardrobe.GetComponent<BoxCollider>();
        scene.agit.Npc = scene.resident;
        scene.agit.NpcCollider = residentCollider;

        Button("quit", root, level.ApplicationQuit);
        // Activating the root now lets every component under it wake with its references filled
        // in.
        root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// A null parent leaves the object at the scene root. The active flag is applied after
    /// parenting.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent == null ? null : parent.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Each call makes a new child object holding this single component, and it starts active.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The name is set before setup runs, so the setup callback can already see it.
    /// </summary>
    static T Condition<T>(string name, System.Action<T> setup) where T : QuestCondition
    {
        var condition = ScriptableObject.CreateInstance<T>();
        condition.name = name;
        setup(condition);
        return condition;
    }

    /// <summary>
    /// FindItem returns null for an unknown name, and Clone then throws. Otherwise the copy gets
    /// the given count and the shared template keeps its own.
    /// </summary>
    static InventoryItemBase Item(string name, int count)
    {
        var item = InventoryItemBase.FindItem(name).Clone();
        item.count = count;
        return item;
    }

    /// <summary>
    /// The action expends the shared template found by name, not a clone.
    /// </summary>
    static NPCAction Action(string expendItem)
    {
        var action = ScriptableObject.CreateInstance<NPCAction>();
        action.ExpendItems = new[] { InventoryItemBase.FindItem(expendItem) };
        return action;
    }

    static AnimatorStateCallback Callback(string id)
    {
        var callback = ScriptableObject.CreateInstance<AnimatorStateCallback>();
        callback.Id = id;
        return callback;
    }

    /// <summary>
    /// Each props gets its own BoxCollider for clicks, a UniqueId equal to its name, the shared box
    /// window, and its own array of item copies.
    /// </summary>
    static SearchableProps Props(string name, GameObject parent, PropsInventoryWindow window, params InventoryItemBase[] items)
    {
        var props = Add<SearchableProps>(name, parent);
        props.gameObject.AddComponent<BoxCollider>();
        props.gameObject.AddComponent<UniqueId>().Id = name;
        props.m_Window = window;
        props.m_Items = items;
        return props;
    }
}
