/// <summary>
/// A BalanceObject subtype that declares no members of its own.
/// </summary>
public class NPCTypesSettings : BalanceObject
{
}
