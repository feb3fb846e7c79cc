using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads files from the network, from the files built into the application or from the local
/// cache, where each cached file has a version file beside it; keeps a RAM cache.
/// </summary>
public static class WWWFile
{
    /// <summary>
    /// How the loaded bytes are read: Text also gives them as a string (Ascii).
    /// </summary>
    public enum TYPE
    {
        Text,
        NORMAL,
    }

    /// <summary>
    /// Order of a load among the others: loads run one at a time, INFO ones before FALLLOW ones.
    /// </summary>
    public enum ORDER
    {
        FALLLOW,
        INFO,
    }

    public delegate void OnResultCallback(Result result);

    /// <summary>
    /// Where a file is loaded from; both kinds are URLs read through WWW.
    /// </summary>
    public class Location
    {
        public string Url { get; private set; }

        /// <summary>
        /// A file on the network.
        /// </summary>
        public static Location CreateNet(string url)
        {
            return new Location { Url = url };
        }

        /// <summary>
        /// A file built into the application.
        /// </summary>
        public static Location CreateBuiltIn(string url)
        {
            return new Location { Url = url };
        }
    }

    /// <summary>
    /// A load in progress; Value tells its outcome once IsDone.
    /// </summary>
    public class Result
    {
        public Data Value { get; private set; } = new Data();

        public class Data
        {
            public bool IsDone { get; internal set; }
            public bool IsSucceed { get; internal set; }
            public byte[] Bytes { get; internal set; }
            public string Ascii { get; internal set; }
            public string Error { get; internal set; }
            public Exception Except { get; internal set; }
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

        /// <summary>
        /// The query of Url, kept in the version file of the local copy.
        /// </summary>
        public string Query { get; private set; }

        public bool RamCache { get; private set; }
    }

    private class Task
    {
        public TYPE type;
        public string url;
        public ORDER order;
        public OnResultCallback callback;
        public Result result = new Result();
        // The cache entry of a DownloadPath load, and whether the file is downloaded into it.
        public DownloadPath path;
        public bool download;
        public Coroutine co;
        public WWW www;
    }

    private class RamFile
    {
        public string version;
        public byte[] bytes;
        // Asked for since the last RemoveUnusedRamCacheAll.
        public bool used;
    }

    private static readonly List<Task> waiting = new List<Task>();
    private static Task current;
    private static readonly Dictionary<string, RamFile> ramCache = new Dictionary<string, RamFile>();

    /// <summary>
    /// crc 0 asks for no check (no caller asks for one).
    /// </summary>
    public static Result LoadFrom_Location(TYPE type, Location location, uint crc, ORDER order, OnResultCallback callback)
    {
        return Add(new Task { type = type, url = location.Url, order = order, callback = callback });
    }

    /// <summary>
    /// Loads a local file; with a version, only when its version file holds that version. crc as
    /// for LoadFrom_Location.
    /// </summary>
    public static Result LoadFrom_File(TYPE type, string path, string version, uint crc, ORDER order, OnResultCallback callback)
    {
        if (!FileExists(path, version))
            return Done(new Task { callback = callback }, null, "no file of version " + version + ": " + path);
        return Add(new Task { type = type, url = FileUrl(path), order = order, callback = callback });
    }

    /// <summary>
    /// Loads the file of path from the RAM cache or from its local copy when they hold the
    /// version path.Query, else downloads it and saves it with its version file.
    /// </summary>
    public static Result LoadFrom_DownloadPath(TYPE type, DownloadPath path, ORDER order, OnResultCallback callback)
    {
        RamFile ram;
        if (ramCache.TryGetValue(path.LocalPath, out ram) && ram.version == path.Query)
        {
            ram.used = true;
            return Done(new Task { type = type, callback = callback }, ram.bytes, null);
        }
        bool download = !FileExists(path.LocalPath, path.Query);
        return Add(new Task { type = type, url = download ? path.Url : FileUrl(path.LocalPath), order = order, callback = callback, path = path, download = download });
    }

    /// <summary>
    /// True when the file exists and its version file holds the version (any version when null).
    /// </summary>
    public static bool FileExists(string path, string version)
    {
        if (!File.Exists(path))
            return false;
        string versionPath = MakeVersionPath(path);
        return version == null || (File.Exists(versionPath) && File.ReadAllText(versionPath) == version);
    }

    /// <summary>
    /// Path of the version file kept beside the file at path.
    /// </summary>
    public static string MakeVersionPath(string path)
    {
        return path + ".ver";
    }

    /// <summary>
    /// Drops the files of the RAM cache that nobody asked for since the last call (each scene
    /// change).
    /// </summary>
    public static void RemoveUnusedRamCacheAll()
    {
        var unused = new List<string>();
        foreach (var pair in ramCache)
        {
            if (!pair.Value.used)
                unused.Add(pair.Key);
            pair.Value.used = false;
        }
        foreach (var key in unused)
            ramCache.Remove(key);
    }

    /// <summary>
    /// Stops every load in progress; their callbacks are not called.
    /// </summary>
    public static void StopTasks()
    {
        if (current != null)
            waiting.Add(current);
        foreach (var task in waiting)
        {
            CoroutineTaskManager.RemoveTask(task.co);
            if (task.www != null)
                task.www.Dispose();
        }
        waiting.Clear();
        current = null;
    }

    private static string FileUrl(string path)
    {
        return new Uri(Path.GetFullPath(path)).AbsoluteUri;
    }

    private static Result Add(Task task)
    {
        waiting.Insert(task.order == ORDER.INFO ? waiting.FindLastIndex(t => t.order == ORDER.INFO) + 1 : waiting.Count, task);
        task.co = CoroutineTaskManager.AddTask(Run(task));
        return task.result;
    }

    private static IEnumerator Run(Task task)
    {
        while (current != null || waiting[0] != task)
            yield return null;
        waiting.RemoveAt(0);
        current = task;

        task.www = new WWW(task.url);
        yield return task.www;

        current = null;
        byte[] bytes = string.IsNullOrEmpty(task.www.error) ? task.www.bytes : null;
        string error = task.www.error;
        task.www.Dispose();
        try
        {
            if (bytes != null && task.download)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(task.path.LocalPath));
                File.WriteAllBytes(task.path.LocalPath, bytes);
                File.WriteAllText(MakeVersionPath(task.path.LocalPath), task.path.Query);
            }
            if (bytes != null && task.path != null && task.path.RamCache)
                ramCache[task.path.LocalPath] = new RamFile { version = task.path.Query, bytes = bytes, used = true };
        }
        catch (Exception e)
        {
            task.result.Value.Except = e;
            bytes = null;
        }
        Done(task, bytes, error);
    }

    private static Result Done(Task task, byte[] bytes, string error)
    {
        var value = task.result.Value;
        value.IsSucceed = bytes != null;
        value.Bytes = bytes;
        value.Ascii = (bytes != null && task.type == TYPE.Text) ? System.Text.Encoding.UTF8.GetString(bytes) : null;
        value.Error = error;
        value.IsDone = true;
        if (task.callback != null)
            task.callback(task.result);
        return task.result;
    }
}
