/// <summary>
/// Balance asset that holds three version numbers and joins them with dots; for example, 1, 2 and
/// 30 give "1.2.30".
/// </summary>
public class GameVersion : BalanceObject
{
    public readonly int MajorNumber;
    public readonly int MinorNumber;
    public readonly int BuildNumber;

    public string MakeVersionString()
    {
        return MajorNumber + "." + MinorNumber + "." + BuildNumber;
    }
}
