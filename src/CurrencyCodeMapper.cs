/*
 * Maps ISO currency codes to symbols, built once from the regions of the runtime's specific
 * cultures.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

public static class CurrencyCodeMapper
{
    private static readonly Dictionary<string, string> SymbolsByCode = new Dictionary<string, string>();

    static CurrencyCodeMapper()
    {
        foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(x => new RegionInfo(x.Name)))
        {
            // Many regions share one code, such as EUR, so the first region met sets its symbol.
            if (!SymbolsByCode.ContainsKey(culture.ISOCurrencySymbol))
            {
                SymbolsByCode.Add(culture.ISOCurrencySymbol, culture.CurrencySymbol);
            }
        }
    }

    public static string GetSymbol(string code)
    {
        // An unknown code throws KeyNotFoundException instead of returning null.
        return SymbolsByCode[code];
    }
}
