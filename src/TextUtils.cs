/*
 * Holds shared text helpers. They format a duration with localized templates, fill %name%
 * placeholders from stored user input, and test an integer against text conditions such as "> 3"
 * or ">= 2,< 10".
 */
using System.Text.RegularExpressions;

public static class TextUtils
{
    /// <summary>
    /// Matches %word% with group 1 holding the word. The word is limited to letters, digits and
    /// underscore.
    /// </summary>
    private static readonly Regex _dialogueRegex = new Regex(@"%(\w+)%");

    /// <summary>
    /// Picks the largest unit that is at least one. For example, 3700 seconds gives TotalHours ≥ 1,
    /// so the hours template gets 1 hour and 1 minute.
    /// </summary>
    public static string SecondsToText(int seconds)
    {
        var time = new System.TimeSpan(0, 0, seconds);
        if (time.TotalDays >= 1)
        {
            return string.Format(Language.Get("TimerFormat.Days", "Common"), time.Days, time.Hours);
        }
        if(time.TotalHours >= 1)
        {
            return string.Format(Language.Get("TimerFormat.Hours", "Common"), time.Hours, time.Minutes);
        }
        // Minutes rather than TotalMinutes works here because anything of an hour or more has
        // already returned.
        if (time.Minutes >= 1)
        {
            return string.Format(Language.Get("TimerFormat.Minutes", "Common"), time.Minutes, time.Seconds);
        }
        return string.Format(Language.Get("TimerFormat.Seconds", "Common"), time.Seconds);
    }

    public static string ReplaceDialogueTextByUserInput(string dialogue)
    {
        return _dialogueRegex.Replace(dialogue, EvaluateUserInput);
    }

    private static string EvaluateUserInput(Match match)
    {
        var input = match.Groups[1].Value;

        string result = MonoSingleton<GameController>.Instance.GetUserInput(input);

        // With no stored value, the bare name is used without its percent signs. For example,
        // "%Name%" becomes "Name".
        return string.IsNullOrEmpty(result) ? input : result;
    }

    /// <summary>
    /// Every comma-separated part must hold. For example, "&gt; 3,&lt; 10" with 5 gives true. A
    /// space after the comma makes that part fail the pattern, so the whole result is false.
    /// </summary>
    public static bool ComplexNumberCompare(this string input, int toCompare)
    {
        var result = true;
        if (input.Contains(","))
        {
            var conditions = input.Split(',');

            foreach (var condition in conditions)
            {
                result &= NumberCompare(condition, toCompare);
            }
        }
        else
        {
            result = NumberCompare(input, toCompare);
        }
        return result;
    }

    /// <summary>
    /// Expects an operator made of optional "!", "&gt;", "&lt;" and up to two "=", then one
    /// whitespace character, then only digits. Negative numbers do not match.
    /// </summary>
    private static readonly Regex _numberRegex = new Regex(@"^\!{0,1}\>{0,1}\<{0,1}\={0,2}?\s[0-9]+$");

    public static bool NumberCompare(this string input, int toCompare)
    {
        var res = false;

        if (!string.IsNullOrEmpty(input) && _numberRegex.IsMatch(input))
        {
            // Splits the input into the operator and the number.
            var tmp = input.Split(' ');

            var symbol = tmp[0];
            var result = 0;

            // TryParse fails for digits beyond the int range, which leaves the result false. Any
            // operator not in the switch, such as an empty one, also returns false.
            if (int.TryParse(tmp[1], out result))
            {
                switch (symbol)
                {
                    case ">":
                        res = toCompare > result;
                        break;
                    case "<":
                        res = toCompare < result;
                        break;
                    case "==":
                        res = toCompare == result;
                        break;
                    case "!=":
                        res = toCompare != result;
                        break;
                    case "<=":
                        res = toCompare <= result;
                        break;
                    case ">=":
                        res = toCompare >= result;
                        break;
                }
            }
        }

        return res;
    }
}
