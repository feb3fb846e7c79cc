/*
 * Holds one emblem's id, code, order index and image URL, and keeps a static list of emblems
 * sorted by index. BuildEmblemsRuntime queues a coroutine that reads the emblem CSV from the
 * install path, or from the built-in copy when that file is absent, turns rows into valid entries,
 * sorts them and passes the list to LoadingIndicator.OnLoadEmblems, setting IsLoaded at the end.
 * UpdateNewEmblems rewrites the installed CSV when its stored version differs, reusing the three
 * header lines saved by the last build, then replaces and sorts the list the same way. Both
 * coroutines check the cancel signal after each yield and stop early when it is set.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


namespace com.quaretra.superstar.app.view
{

public class EmblemInfo
{
    /// <summary>
    /// Holds the first three lines of the last CSV read; UpdateNewEmblems writes them back as the
    /// header, and before any build they are null.
    /// </summary>
    static string[] CsvHeader = new string[3];

    /// <summary>
    /// Both install paths must be set before emblems are built: the constructor prefixes image
    /// paths with the folder, and the coroutines read and write the CSV path.
    /// </summary>
    public static string PATH_INSTALL_FOLDER { get; set; }
    public static string PATH_INSTALL_CSV { get; set; }

    string id { get; set; }
    public short code { get; set; }
    public int index { get; set; }
    public string emblemImageUrl { get; set; }

    public string imagePath { get; private set; }
    public string imageVersionPath { get; private set; }

    /// <summary>
    /// Created on first use from the URL, the local image path and the URL's query text, then
    /// reused; changing emblemImageUrl afterwards does not rebuild it.
    /// </summary>
    private WWWFile.DownloadPath DownloadPath_ = null;
    public WWWFile.DownloadPath DownloadPath {
        get {
            if(DownloadPath_ == null) {
                DownloadPath_ = new WWWFile.DownloadPath(emblemImageUrl,
                                                         imagePath,
                                                         UriQuery.ExtractQueryText(emblemImageUrl),
                                                         false);
            }
            return DownloadPath_;
        }
    }

    /// <summary>
    /// -1 marks a missing code or index, and an empty id or URL also fails. Only valid entries get
    /// image paths and enter the list.
    /// </summary>
    public bool isValid {
        get {
            return !string.IsNullOrEmpty(id) &&
                   code != -1 &&
                   index != -1 &&
                   !string.IsNullOrEmpty(emblemImageUrl);
        }
    }

    /// <summary>
    /// Set to false when a build is queued and back to true only when its coroutine finishes
    /// without cancellation.
    /// </summary>
    public static bool IsLoaded { get; set; }

    /// <summary>
    /// Emblems in ascending index order, filled by either coroutine.
    /// </summary>
    public static List<EmblemInfo> OrderList;

    public static void BuildEmblemsRuntime(CancellableSignal signal)
    {
        IsLoaded = false;
        CoroutineTaskManager.AddTask(OnBuildEmblemsRuntime(signal));
    }

    private static IEnumerator OnBuildEmblemsRuntime(CancellableSignal signal)
    {
        string csvPath = PATH_INSTALL_CSV;

        // Creating the folder is best effort: a failure is only logged and loading goes on.
        try {
            string dirName = System.IO.Path.GetDirectoryName(csvPath);
            if(!System.IO.Directory.Exists(dirName)) {
                System.IO.Directory.CreateDirectory(dirName);
            }
        }
        catch(Exception e) {
            Debug.LogWarning(e);
        }

        byte[] csvBytes = null;
        var callback = new WWWFile.OnResultCallback(ret => {
            if(ret.Value.IsSucceed) {
                csvBytes = ret.Value.Bytes;
            }
            else {
                Debug.LogWarning("BUILTIN_EMBLEM_LOAD_FAILED:" + ret.Value.Error + 
                                 ", EXCEPT:" + ret.Value.Except);
            }
        });

        WWWFile.Result wait = null;
        // An installed copy takes priority; otherwise the file bundled with the app is read
        // through a built-in URL made from the same path.
        if(System.IO.File.Exists(csvPath)) {
            wait = WWWFile.LoadFrom_File(WWWFile.TYPE.NORMAL,
                                         csvPath,
                                         null,
                                         default(uint),
                                         WWWFile.ORDER.INFO,
                                         callback);
        }
        else {
            wait = WWWFile.LoadFrom_Location(WWWFile.TYPE.NORMAL,
                                             WWWFile.Location.CreateBuiltIn(csvPath.ToBuiltInUrl()),
                                             0,
                                             WWWFile.ORDER.INFO,
                                             callback);
        }

        // Polls once per frame until the load reports done, leaving early on cancellation.
        while(!wait.Value.IsDone) {
            yield return 0;
            if(CancellableSignal.IsCanceled(signal)) {
                yield break;
            }
        }

        yield return 0;
        if(CancellableSignal.IsCanceled(signal)) {
            yield break;
        }

        var emblemInfos = new LinkedList<EmblemInfo>();
        // If the load failed, csvBytes stays null because the callback only assigns it on success;
        // the list is then empty.
        using(var reader = new ReadWriteCsv.CsvFileReader((csvBytes ?? new byte[0]).ToStream())) {
            // The three header lines are kept for later rewrites; data rows start after them.
            CsvHeader[0] = reader.ReadLine();
            CsvHeader[1] = reader.ReadLine();
            CsvHeader[2] = reader.ReadLine();

            var row = new ReadWriteCsv.CsvRow();
            while(reader.ReadRow(row)) {
                int col = 0;
                string id = row[col++];
                // short.Parse throws on a non-numeric or out-of-range code or index cell, and
                // nothing here catches it.
                var code = short.Parse(row[col++]);
                var index = short.Parse(row[col++]);
                var url = row[col++];

                var ei = new EmblemInfo(id, code, index, url);
                if(ei.isValid) {
                    emblemInfos.AddLast(ei);
                }
            }
        }

        yield return 0;
        if(CancellableSignal.IsCanceled(signal)) {
            yield break;
        }

        // The existing list object is reused and cleared, so code holding a reference to it sees
        // the new entries.
        if(OrderList == null) {
            OrderList = new List<EmblemInfo>(emblemInfos.Count);
        }
        OrderList.Clear();
        foreach(var ei in emblemInfos) {
            OrderList.Add(ei);
        }

        // Only index is compared. Example: indexes 3, 1, 2 become 1, 2, 3; List.Sort is not
        // stable, so entries with equal index may come out in any order.
        OrderList.Sort((l, r) =>
        {
            if(l.index < r.index) {
                return -1;
            }
            else if(l.index > r.index) {
                return 1;
            }
            return 0;
        });

        yield return 0;
        if(CancellableSignal.IsCanceled(signal)) {
            yield break;
        }

        // Image loading is delegated to OnLoadEmblems, yielding each of its values and checking
        // cancellation between them.
        var enumerator = LoadingIndicator.OnLoadEmblems(signal, OrderList);
        while(enumerator.MoveNext()) {
            yield return enumerator.Current;
            if(CancellableSignal.IsCanceled(signal)) {
                yield break;
            }
        }

        if(CancellableSignal.IsCanceled(signal)) {
            yield break;
        }

        IsLoaded = true;
    }

    public static void UpdateNewEmblems(CancellableSignal signal, string csvVer,
                                        List<EmblemInfo> newEmblems, Action callback)
    {
        CoroutineTaskManager.AddTask(OnUpdateNewEmblems(signal, csvVer, newEmblems, callback));
    }

    private static IEnumerator OnUpdateNewEmblems(CancellableSignal signal, string csvVer,
                                                  List<EmblemInfo> newEmblems, Action callback)
    {
        string csvPath = PATH_INSTALL_CSV;
        // The CSV and its version file are rewritten only when the stored version does not match
        // csvVer; the in-memory list is replaced either way, also when they can't be written.
        if(!WWWFile.FileExists(csvPath, csvVer)) {
            // Starts true and turns false only when writing the CSV throws.
            bool isWritten = true;
            try {
                string dirName = System.IO.Path.GetDirectoryName(csvPath);
                if(!System.IO.Directory.Exists(dirName)) {
                    System.IO.Directory.CreateDirectory(dirName);
                }
            }
            catch(Exception e) {
                Debug.LogWarning(e);
            }

            try {
                // The old CSV is deleted before writing; if writing then fails with no file left,
                // the next build reads the built-in copy.
                if(System.IO.File.Exists(csvPath)) {
                    System.IO.File.Delete(csvPath);
                }

                using(var writer = new ReadWriteCsv.CsvFileWriter(csvPath)) {
                    writer.WriteLine(CsvHeader[0]);
                    writer.WriteLine(CsvHeader[1]);
                    writer.WriteLine(CsvHeader[2]);

                    for(int i = 0; i < newEmblems.Count; ++i) {
                        var ei = newEmblems[i];

                        // Columns go in the order the reader expects: id, code, index, URL.
                        var row = new ReadWriteCsv.CsvRow();
                        row.Add(ei.id);
                        row.Add(ei.code.ToString());
                        row.Add(ei.index.ToString());
                        row.Add(ei.emblemImageUrl);

                        writer.WriteRow(row);
                    }

                    writer.Flush();
                }
            }
            catch(Exception e) {
                Debug.LogWarning(e);
                isWritten = false;
            }

            yield return 0;
            if(CancellableSignal.IsCanceled(signal)) {
                yield break;
            }

            // The version file is written after the CSV, and only when that was written, so a failure
            // of either leaves the version mismatched and the next call rewrites the CSV.
            try {
                if(isWritten) {
                    System.IO.File.WriteAllText(WWWFile.MakeVersionPath(csvPath), csvVer);
                }
            }
            catch(Exception e) {
                Debug.LogWarning(e);
            }
        }

        yield return 0;
        if(CancellableSignal.IsCanceled(signal)) {
            yield break;
        }

        // Unlike the build, this creates a new list object, so earlier references keep the old
        // entries.
        OrderList = new List<EmblemInfo>(newEmblems);
        OrderList.Sort((l, r) =>
        {
            if(l.index < r.index) {
                return -1;
            }
            else if(l.index > r.index) {
                return 1;
            }
            return 0;
        });

        yield return 0;
        if(CancellableSignal.IsCanceled(signal)) {
            yield break;
        }

        var enumerator = LoadingIndicator.OnLoadEmblems(signal, OrderList);
        while(enumerator.MoveNext()) {
            yield return enumerator.Current;
            if(CancellableSignal.IsCanceled(signal)) {
                yield break;
            }
        }

        if(CancellableSignal.IsCanceled(signal)) {
            yield break;
        }

        // The callback runs only when every step finished without cancellation.
        if(callback != null) {
            callback();
        }
    }

    /// <summary>
    /// For a valid entry, imagePath is the install folder followed directly by the code and
    /// ".i.bytes", with no separator added; for code 12 it ends in "12.i.bytes". Invalid entries
    /// keep null paths.
    /// </summary>
    public EmblemInfo(string id, short code, short index, string emblemImageUrl)
    {
        this.id = id;
        this.code = code;
        this.index = index;
        this.emblemImageUrl = emblemImageUrl;
        if(isValid) {
            this.imagePath = new StringBuilder()
                                .Append(PATH_INSTALL_FOLDER)
                                .Append(this.code)
                                .Append(".i.bytes")
                                .ToString();
            this.imageVersionPath = WWWFile.MakeVersionPath(this.imagePath);
        }
    }
}

}
