/// <summary>
/// An NPCAction subtype that declares no members of its own.
/// </summary>
public class NPCCheckBlackmailAction : NPCAction
{
}
