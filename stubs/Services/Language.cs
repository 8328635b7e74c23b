// Stands in for Language, the localization lookup. There is no localization data in this build,
// so a text is shown by its key.
public static class Language
{
    public static string Get(string key, string sheet)
    {
        return key;
    }
}
