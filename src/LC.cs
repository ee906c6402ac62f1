/// <summary>
/// Localisation. No string table ships with the scripts, so each key stands for its own text.
/// </summary>
public static class LC
{
    public static string T(string key, bool format = true)
    {
        return key;
    }
}
