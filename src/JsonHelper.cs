using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Globalization;

public class JsonHelper
{
    private const string INDENT_STRING = "    ";

    /// <summary>
    /// Indents four spaces per nesting level without parsing, ignoring brackets, commas and colons
    /// inside strings; existing whitespace is kept. Example: {"a":1} becomes three lines: {, then
    /// four spaces and "a": 1, then }. An unmatched closing bracket drives indent negative, and
    /// Enumerable.Range then throws ArgumentOutOfRangeException.
    /// </summary>
    public static string FormatJson(string str)
    {
        var indent = 0;
        var quoted = false;
        var sb = new StringBuilder();
        for (var i = 0; i < str.Length; i++)
        {
            var ch = str[i];
            switch (ch)
            {
                case '{':
                case '[':
                    sb.Append(ch);
                    if (!quoted)
                    {
                        sb.AppendLine();
                        Enumerable.Range(0, ++indent).ForEach(item => sb.Append(INDENT_STRING));
                    }
                    break;

                case '}':
                case ']':
                    if (!quoted)
                    {
                        sb.AppendLine();
                        Enumerable.Range(0, --indent).ForEach(item => sb.Append(INDENT_STRING));
                    }
                    sb.Append(ch);
                    break;

                case '"':
                    sb.Append(ch);
                    var escaped = false;
                    var index = i;
                    // Counts the backslashes just before the quote: one backslash escapes it and
                    // leaves quoted unchanged, while two do not, so the quote toggles.
                    while (index > 0 && str[--index] == '\\')
                        escaped = !escaped;
                    if (!escaped)
                        quoted = !quoted;
                    break;

                case ',':
                    sb.Append(ch);
                    if (!quoted)
                    {
                        sb.AppendLine();
                        Enumerable.Range(0, indent).ForEach(item => sb.Append(INDENT_STRING));
                    }
                    break;

                case ':':
                    sb.Append(ch);
                    if (!quoted)
                        sb.Append(" ");
                    break;

                default:
                    sb.Append(ch);
                    break;
            }
        }
        return sb.ToString();
    }

    public static string ConvertEscapeSequencesToCharacters(string instr)
    {
        var rx = new Regex(@"\\[uU]([0-9A-F]{4})", RegexOptions.IgnoreCase);
        var str = rx.Replace(instr, match => ((char) int.Parse(match.Value.Substring(2),
            NumberStyles.HexNumber)).ToString());
        return str;
    }
}

internal static class Extensions
{
    public static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> ie, Action<T> action)
    {
        foreach (var i in ie)
        {
            action(i);
        }
    }
}
