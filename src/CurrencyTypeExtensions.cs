using System;

public static class CurrencyTypeExtensions
{
    /// <summary>
    /// Reads an offer's "type" by enum name, ignoring case, so "hard" gives Hard. A missing or
    /// unknown name gives None.
    /// </summary>
    public static CurrencyType GetCurrencyType(this string type)
    {
        CurrencyType result;
        if (string.IsNullOrEmpty(type) || !Enum.TryParse(type, true, out result) || !Enum.IsDefined(typeof(CurrencyType), result))
        {
            return CurrencyType.None;
        }
        return result;
    }
}
