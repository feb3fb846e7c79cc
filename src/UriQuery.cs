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
        throw new NotImplementedException();
    }

    /// <summary>
    /// The key=value pairs of a query text.
    /// </summary>
    public static IDictionary<string, string> ExtractKeyValues(string query)
    {
        throw new NotImplementedException();
    }
}
