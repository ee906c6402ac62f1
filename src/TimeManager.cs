using System;
using UnityEngine;

/// <summary>
/// The game clock: it runs timeKoefficient game seconds per real second while not paused, from
/// the start hour to the end hour of each day.
/// </summary>
public class TimeManager : BehaviourSingleton<TimeManager>
{
    public event Action<int> DayStartedEvent;

    private bool m_Paused;

    public int day { get; private set; }

    /// <summary>
    /// Game seconds since midnight.
    /// </summary>
    public float seconds { get; private set; }

    public void Pause(bool pause)
    {
        m_Paused = pause;
    }

    void Update()
    {
        var settings = BalanceSingleton<GameSettings>.instance;
        if (day == 0)
        {
            StartDay(1, settings);
            return;
        }
        if (m_Paused)
        {
            return;
        }
        seconds += Time.deltaTime * settings.timeKoefficient;
        if (seconds >= settings.m_DayEndHour * 3600)
        {
            StartDay(day + 1, settings);
        }
    }

    void StartDay(int number, GameSettings settings)
    {
        day = number;
        seconds = settings.m_DayStartHour * 3600;
        if (DayStartedEvent != null)
        {
            DayStartedEvent(number);
        }
    }
}
