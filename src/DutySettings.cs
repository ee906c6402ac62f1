/*
 * Balance asset listing per-day duty entries, each with a day number, a money amount, and trust
 * award and penalty values.
 */
using FullInspector;

public class DutySettings : BalanceObject
{
    public readonly DailyDuty[] Duty;

    public class DailyDuty
    {
        [InspectorReadOnly]
        public readonly int Day = 1;
        
        public readonly int Money;
        
        public readonly int TrustAward;

        public readonly int TrustPenalty;

    }
}
