/*
 * Static text helpers: localized lookup from a JSON language file loaded on first use, icon and
 * rank markup, compact big-number formatting, and clock or unit-based time strings. get_language
 * falls back from the current language to English, then to the node's own value, then to the key
 * itself. It formats arguments only when some are given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SimpleJSON_Ex;

// 문자열 : 언어 파일 (Resources/lang/lang.json), 큰 수, 시간
public static class stringFormat
{
    public enum lang_type
    {
        en, kr, jp, ch, tw
    }

    #region language
    // 언어 파일 : { "키" : { "en" : "...", "kr" : "..." }, ... }
    const string LANG_PATH = "lang/lang";

    static JSONNode _lang_json;
    public static JSONNode lang_json
    {
        get
        {
            // Loads once; a missing asset or a null parse result leaves an empty JSONClass, so
            // lookups return empty values and later calls do not try loading again.
            if (_lang_json == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(LANG_PATH);
                if (asset != null) _lang_json = JSON.Parse(asset.text);
                if (_lang_json == null) _lang_json = new JSONClass();
            }
            return _lang_json;
        }
    }

    // 지금 언어의 글 (없으면 영어, 그것도 없으면 키 그대로)
    public static string get_language(string key, params object[] args)
    {
        if (string.IsNullOrEmpty(key)) return string.Empty;

        JSONNode node = lang_json[key];
        string text = node[addon_setting.lang_type_string].Value;
        if (string.IsNullOrEmpty(text)) text = node[lang_type.en.ToString()].Value;
        if (string.IsNullOrEmpty(text)) text = node.Value;
        if (string.IsNullOrEmpty(text)) return key;

        if (args == null || args.Length == 0) return text;

        try
        {
            return string.Format(text, args);
        }
        catch (FormatException)
        {
            // A text whose placeholders do not fit the args is returned unformatted instead of
            // throwing.
            return text;
        }
    }

    // HyperText 아이콘
    public static string get_quad(string name)
    {
        return string.Format("<quad class=\"{0}\">", name);
    }

    // 필요 랭크 (아이콘은 글자 크기에 맞춘다)
    public static string need_rank(int rank, int fontSize)
    {
        return string.Format("<size={0}>{1}</size> {2}", fontSize, get_quad("rank"), get_language("need_rank", rank));
    }
    #endregion

    #region number
    static readonly string[] units = { "", "K", "M", "B", "T" };

    static string unit(int no)
    {
        // Units past T use two letters: no 5 gives "aa", 6 gives "ab", 31 gives "ba".
        if (no < units.Length) return units[no];
        no -= units.Length;
        return string.Format("{0}{1}", (char)('a' + no / 26), (char)('a' + no % 26));
    }

    // 큰 수 : 1234 -> 1.23K, 1234567 -> 1.23M ...
    public static string bigNum_toString(double num)
    {
        // Below 1000 the value is floored, so 999.9 shows as 999 and -1.5 as -2.
        if (Math.Abs(num) < 1000) return Math.Floor(num).ToString("0", CultureInfo.InvariantCulture);

        // Example: 1234 divides once to 1.234, giving "1.23K"; 999700 becomes 999.7, which is
        // still at least 999.5, so it divides again to 0.9997 and shows as "1M".
        int no = 0;
        while (Math.Abs(num) >= 999.5)   // what would show as 1000 moves to the next unit
        {
            num /= 1000;
            no++;
        }

        double abs = Math.Abs(num);
        // Decimals shrink as the leading part grows, keeping about three significant digits:
        // 12.345 gives 12.3, and 123.4 gives 123.
        string format = abs < 10 ? "0.##" : abs < 100 ? "0.#" : "0";
        return num.ToString(format, CultureInfo.InvariantCulture) + unit(no);
    }

    // 필요한 양 (모자라면 빨갛게)
    public static string compare_need(data_currency_element currency, double own, double need, bool withIcon)
    {
        string str = currency.toStringFormat(need, withIcon);
        // The price is wrapped in red markup only when the amount owned is below the amount
        // needed.
        if (own < need) return string.Format("<red>{0}</red>", str);
        return str;
    }
    #endregion

    #region time
    // 초 -> 1:02:03 / 02:03
    public static string sec_toTime(double sec)
    {
        // Negative seconds clamp to 0 and fractions are floored; 3723 seconds gives 1:02:03, and
        // 123 gives 02:03.
        long total = (long)Math.Max(0, Math.Floor(sec));
        long h = total / 3600;
        long m = total % 3600 / 60;
        long s = total % 60;

        if (h > 0) return string.Format("{0}:{1:00}:{2:00}", h, m, s);
        return string.Format("{0:00}:{1:00}", m, s);
    }

    // 초 -> 1d 2h (큰 단위부터 unitNum 개, showSec 이 아니면 초는 빼고)
    public static string sec_toTime_short(double sec, bool showSec = true, int unitNum = 2, bool useLanguage = true)
    {
        long total = (long)Math.Max(0, Math.Floor(sec));
        long[] values = { total / 86400, total % 86400 / 3600, total % 3600 / 60, total % 60 };
        string[] keys = { "time_day", "time_hour", "time_min", "time_sec" };
        string[] marks = { "{0}d", "{0}h", "{0}m", "{0}s" };

        // Without seconds, minutes become the last unit considered.
        int last = showSec ? 3 : 2;
        List<string> parts = new List<string>();

        for (int i = 0; i <= last && parts.Count < unitNum; i++)
        {
            // Leading zero units and a zero last unit are skipped, but a zero middle unit is kept.
            // With marks, 86460 seconds gives "1d 0h".
            if (values[i] == 0 && (parts.Count == 0 || i == last)) continue;
            parts.Add(useLanguage ? get_language(keys[i], values[i]) : string.Format(marks[i], values[i]));
        }

        // When every considered unit is zero, for example 30 seconds without seconds, a single
        // zero of the last unit is shown, such as "0m".
        if (parts.Count == 0)
        {
            parts.Add(useLanguage ? get_language(keys[last], 0) : string.Format(marks[last], 0));
        }

        return string.Join(" ", parts.ToArray());
    }
    #endregion
}
