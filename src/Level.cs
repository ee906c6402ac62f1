/*
 * Scene singleton that forwards each TimeManager day start to QuestManager as a BeginDayCondition
 * with the day number, and loads the main_menu scene when ApplicationQuit is called.
 */
using FullInspector;

public class Level : BehaviourSingleton<Level>
{


	void Awake ()
    {
	}

	void Start ()
    {
        BehaviourSingleton<TimeManager>.instance.DayStartedEvent += OnDayStarted;
	}


    public void ApplicationQuit()
    {
        SaveLoadController.instance.LoadSceneAsync("main_menu");
    }
	
    void OnDayStarted(int day)
    {
        BehaviourSingleton<QuestManager>.instance.InvokeCondition<BeginDayCondition>(day);
    }


    void CollectRentAndCosts()
    {
    }
}
