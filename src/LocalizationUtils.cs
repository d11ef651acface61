/// <summary>
/// Texts that change with a number.
/// </summary>
public static class LocalizationUtils
{
    /// <summary>
    /// Picks key + ".One" for a count of 1 and key + ".Many" otherwise, falling back to key when the
    /// sheet lacks that form, then puts count into the text's {0}.
    /// </summary>
    public static string GetPluralized(string key, string sheet, int count)
    {
        string formKey = key + (count == 1 ? ".One" : ".Many");
        string text = Language.Has(formKey, sheet) ? Language.Get(formKey, sheet) : Language.Get(key, sheet);
        return string.Format(text, count);
    }
}
