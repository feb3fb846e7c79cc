using System;

/// <summary>
/// Loads files from the network, from the files built into the application or from the local
/// cache, where each cached file has a version file beside it; keeps a RAM cache.
/// </summary>
public static class WWWFile
{
    /// <summary>
    /// How the loaded bytes are read.
    /// </summary>
    public enum TYPE
    {
        Text,
        NORMAL,
    }

    /// <summary>
    /// Order of a load among the others.
    /// </summary>
    public enum ORDER
    {
        FALLLOW,
        INFO,
    }

    public delegate void OnResultCallback(Result result);

    /// <summary>
    /// Where a file is loaded from.
    /// </summary>
    public class Location
    {
        /// <summary>
        /// A file on the network.
        /// </summary>
        public static Location CreateNet(string url)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A file built into the application.
        /// </summary>
        public static Location CreateBuiltIn(string url)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// A load in progress; Value tells its outcome once IsDone.
    /// </summary>
    public class Result
    {
        public Data Value { get; private set; }

        public class Data
        {
            public bool IsDone { get; private set; }
            public bool IsSucceed { get; private set; }
            public byte[] Bytes { get; private set; }
            public string Ascii { get; private set; }
            public string Error { get; private set; }
            public Exception Except { get; private set; }
        }
    }

    /// <summary>
    /// A file to download and keep in the local cache.
    /// </summary>
    public class DownloadPath
    {
        public DownloadPath(string url, string localPath, string query, bool ramCache = true)
        {
            Url = url;
            LocalPath = localPath;
            Query = query;
            RamCache = ramCache;
        }

        public string Url { get; private set; }

        public string LocalPath { get; private set; }

        public string Query { get; private set; }

        public bool RamCache { get; private set; }
    }

    public static Result LoadFrom_Location(TYPE type, Location location, uint crc, ORDER order, OnResultCallback callback)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Loads a local file; with a version, only when its version file holds that version.
    /// </summary>
    public static Result LoadFrom_File(TYPE type, string path, string version, uint crc, ORDER order, OnResultCallback callback)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// True when the file exists and its version file holds the version.
    /// </summary>
    public static bool FileExists(string path, string version)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Path of the version file kept beside the file at path.
    /// </summary>
    public static string MakeVersionPath(string path)
    {
        throw new NotImplementedException();
    }

    public static void RemoveUnusedRamCacheAll()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Stops every load in progress.
    /// </summary>
    public static void StopTasks()
    {
        throw new NotImplementedException();
    }
}
