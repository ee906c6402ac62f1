/*
 * Empty FullInspector scriptable object base shared by balance assets such as GameSettings,
 * DutySettings and GameVersion.
 */
using FullInspector;

public class BalanceObject : BaseScriptableObject
{
}
