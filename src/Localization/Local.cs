namespace Localization
{
    /// <summary>
    /// Text lookup by key. There is one language, so a key is its own text.
    /// </summary>
    public static class Local
    {
        public static string Translate(string key)
        {
            // The key is returned as given, so keys must be written as the text to display.
            return key;
        }
    }
}
