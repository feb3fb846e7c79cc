using System;
using System.Collections.Generic;

/// <summary>
/// Reading the query part of URLs.
/// </summary>
public static class UriQuery
{
    /// <summary>
    /// The query text of the URL, without the '?'.
    /// </summary>
    public static string ExtractQueryText(string url)
    {
        int index = url.IndexOf('?');
        return (index < 0) ? string.Empty : url.Substring(index + 1);
    }

    /// <summary>
    /// The unescaped key=value pairs of a query text; a leading '?' (as in Uri.Query) is skipped.
    /// </summary>
    public static IDictionary<string, string> ExtractKeyValues(string query)
    {
        var values = new Dictionary<string, string>();
        foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = pair.Split(new[] { '=' }, 2);
            values[Uri.UnescapeDataString(parts[0])] = (parts.Length < 2) ? string.Empty : Uri.UnescapeDataString(parts[1]);
        }
        return values;
    }
}
