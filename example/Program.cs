/*
 * Runs the level as a console loop. It prints the loaded settings, builds the scene, runs one
 * empty frame and prints the status line. After that, each typed line goes through Step, which
 * performs one command or key press and advances PlayerLoop by one frame. The loop prints the
 * status again after each step. A failing line prints its message and skips that status line. The
 * program ends when input runs out or the loaded scene is no longer level.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the balance assets, builds the level scene and runs the frame loop, one
/// frame for each line typed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var settings = Resources.Load<GameSettings>("GameSettings");
        var version = Resources.Load<GameVersion>("GameVersion");
        Console.WriteLine("version {0}, difficulty {1}, {2} game seconds a second, trust {3}",
            version.MakeVersionString(), settings.CURRENT_MODE, settings.timeKoefficient, settings.FindDialogueVar("trust"));
        var scene = LevelScene.Build();
        // A first frame with zero seconds and no keys lets the scene settle before the first
        // status line.
        PlayerLoop.Frame(0);
        Console.WriteLine(Status(scene));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Step(scene, line);
            }
            catch (Exception e)
            {
                // Step throws before it calls PlayerLoop.Frame when a word fails to parse, so a
                // rejected line advances nothing.
                Console.WriteLine("? " + e.Message);
                continue;
            }
            // Leaving the level scene ends the program.
            if (SceneManager.loadedScene != "level")
            {
                return;
            }
            Console.WriteLine(Status(scene));
        }
    }

    /// <summary>
    /// Carries out one typed line, then runs a frame.
    /// </summary>
    public static void Step(LevelScene scene, string line)
    {
        // RemoveEmptyEntries turns a blank or all-space line into zero words. That selects the
        // empty case, which runs a plain zero-second frame.
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0;
        var keys = new KeyCode[0];
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "wait":
                // With the invariant culture, "wait 2.5" always means 2.5 seconds whatever the
                // machine's locale is. A missing number throws, and Main reports it.
                seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                break;
            case "click":
                var target = Find(words[1]);
                // Only the object's own pointer-click handlers are called. When it has none, such
                // as a props with just a collider, the click goes out as OnMouseUpAsButton
                // instead.
                var handlers = target.GetComponents<IPointerClickHandler>();
                foreach (var handler in handlers)
                {
                    handler.OnPointerClick(new PointerEventData(EventSystem.current));
                }
                if (handlers.Length == 0)
                {
                    target.transform.SendMessage("OnMouseUpAsButton", null);
                }
                break;
            case "drag":
                Drag(Find(words[1]), Find(words[2]));
                break;
            case "set":
                Find(words[1]).GetComponent<Animator>().SetBool(words[2], bool.Parse(words[3]));
                break;
            case "save":
                SaveLoadManager.Save(words[1]);
                break;
            case "load":
                SaveLoadManager.Load(words[1]);
                break;
            case "publish":
                BehaviourSingleton<Directives>.instance.publishedDirectives.Add(scene.directive);
                break;
            case "present":
                // The reaction is printed before Present runs, so it shows the value from before
                // the gift.
                var item = BehaviourSingleton<Player>.instance.inventory.Find(words[1]);
                Console.WriteLine("reaction {0}", item.GetPresentReaction(scene.resident));
                item.Present(scene.resident);
                break;
            case "send":
                int number;
                // The fourth word is passed as an int when it parses as one, otherwise as a
                // string, and as null when it is missing. "send shed Foo 3" passes the int 3.
                object value = words.Length < 4 ? null : int.TryParse(words[3], out number) ? (object)number : words[3];
                Find(words[1]).transform.SendMessage(words[2], value);
                break;
            case "mode":
                BalanceSingleton<GameSettings>.instance.CURRENT_MODE = int.Parse(words[1]);
                break;
            default:
                // Any other first word is a key chord. "LeftControl+S" gives two KeyCodes pressed
                // in the same frame, and one bad name rejects the whole line.
                keys = words[0].Split('+').Select(ParseKey).ToArray();
                break;
        }
        PlayerLoop.Frame(seconds, keys);
    }

    static KeyCode ParseKey(string name)
    {
        KeyCode key;
        // Enum.TryParse also accepts numeric strings and comma lists. IsDefined rejects combined
        // or unknown values, and the digit check rejects any name that starts with a digit, so
        // only key names get through.
        if (!Enum.TryParse(name, true, out key) || !Enum.IsDefined(typeof(KeyCode), key) || char.IsDigit(name[0]))
        {
            throw new ArgumentException("unknown command or key: " + name);
        }
        return key;
    }

    static GameObject Find(string name)
    {
        // GameObject.Find sees only active objects, so a hidden window or a prefab row cannot be a
        // target.
        var found = GameObject.Find(name);
        if (found == null)
        {
            throw new ArgumentException("no active object named " + name);
        }
        return found;
    }

    /// <summary>
    /// Drags the row over its list and drops it onto the window, as the event system would.
    /// </summary>
    static void Drag(GameObject row, GameObject window)
    {
        // Every handler receives this one event: a 40-unit downward delta on the scroll and
        // pointerDrag set to the row, which is how InventoryDropHandler finds the dragged item.
        var data = new PointerEventData(EventSystem.current) { pointerDrag = row, delta = new Vector2(0, -40) };
        var scroll = row.transform.GetComponentInParent<ScrollRect>();
        scroll.OnBeginDrag(data);
        scroll.OnDrag(data);
        // Enter comes before drop so the window's drag preview is set before it takes the item.
        // The scroll's drag ends only after the drop.
        foreach (var handler in window.GetComponents<IPointerEnterHandler>())
        {
            handler.OnPointerEnter(data);
        }
        foreach (var handler in window.GetComponents<IDropHandler>())
        {
            handler.OnDrop(data);
        }
        scroll.OnEndDrag(data);
        Console.WriteLine("{0} scrolled to {1}", scroll.name, scroll.contentPosition.y);
    }

    /// <summary>
    /// One line: clock, funds, the bag, the open container, the windows, quality and the key.
    /// </summary>
    public static string Status(LevelScene scene)
    {
        var time = BehaviourSingleton<TimeManager>.instance;
        var funds = BehaviourSingleton<Funds>.instance;
        var parts = new List<string>
        {
            string.Format("day {0} {1:00}:{2:00}", time.day, (int)time.seconds / 3600, (int)time.seconds % 3600 / 60),
            string.Format("money {0} sp {1} (today +{2} -{3} money, +{4} -{5} sp)", funds.Money, funds.StatePoints,
                funds.dailyProfitMoney, funds.dailyCostsMoney, funds.dailyProfitSP, funds.dailyCostsSP),
        };
        var bag = scene.bag;
        if (bag.m_Animator.GetBool("visible") || bag.m_Animator.GetBool("visible_with_another"))
        {
            parts.Add("bag: " + string.Join(", ", bag.InventoryItems.Select(v => v.m_CountText.text + " " + v.m_NameText.text
                + (v.m_PriceContainer.activeSelf ? " for " + v.PriceText[0].text : ""))));
            if (bag.Description.gameObject.activeInHierarchy)
            {
                parts.Add(string.Format("[{0}: {1}]", bag.Description.m_ItemName.text, bag.Description.m_Descr.text));
            }
        }
        if (scene.box.gameObject.activeSelf)
        {
            var box = scene.box;
            // GetComponentsInChildren skips inactive objects, so only the rows ListView has
            // activated are listed.
            parts.Add("box " + box.m_Title.text + ": " + string.Join(", ", box.GetComponentsInChildren<PropsInventoryItemView>()
                .Select(v => v.m_CountText.text + " " + v.m_NameText.text + (v.m_Exclamation.activeSelf ? " (!)" : ""))));
            var description = box.m_Description;
            var buttons = new[] { description.TakeButton, description.StealButton, description.TakeAllButton }
                .Where(b => b.gameObject.activeInHierarchy).Select(b => b.name);
            var text = description.m_Info.gameObject.activeSelf ? "clue: " + description.m_Info.text : description.m_Descr.text;
            // The description part is trimmed. When there is neither a panel nor a visible button
            // it is empty, and RemoveAll then drops it.
            parts.Add(((description.gameObject.activeSelf ? string.Format("[{0}: {1}] ", description.m_ItemName.text, text) : "")
                + string.Join(" ", buttons)).Trim());
            parts.RemoveAll(string.IsNullOrEmpty);
        }
        // The windows property already drops entries whose objects were destroyed.
        var windows = CloseableWindowsStack.windows.Select(w => w.name).ToList();
        var book = BehaviourSingleton<Book>.instance;
        if (book.m_Book.activeSelf)
        {
            windows.Add("book" + (book.m_DossierPage.activeSelf ? " (" + book.m_DossierText.text + ")" : ""));
        }
        var fired = UnityEngine.Object.FindObjectOfType<FiredWindow>();
        if (fired.m_Window.activeSelf)
        {
            windows.Add("fired (" + fired.m_Text.text + ")");
        }
        parts.Add("windows: " + string.Join(", ", windows));
        var effects = scene.camera.GetComponents<MonoBehaviour>().Count(b => b.GetType().Namespace == "UnityStandardAssets.ImageEffects" && b.enabled);
        parts.Add(string.Format("quality {0}, {1} effects, vsync {2}", QualitySettings.GetQualityLevel(), effects, QualitySettings.vSyncCount));
        parts.Add(scene.binder.Type + " key " + scene.binder.GetComponentInChildren<Text>().text);
        return string.Join(" | ", parts);
    }
}
