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
    /// The key=value pairs of a query text.
    /// </summary>
    public static IDictionary<string, string> ExtractKeyValues(string query)
    {
        throw new NotImplementedException();
    }
}
