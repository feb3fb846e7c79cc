using UnityEngine;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The images of the result screen and its judgement counts.
    /// </summary>
    public static class ResultControl
    {
        /// <summary>
        /// One judgement row of the result screen (SPerfect, Perfect, Good, Miss).
        /// </summary>
        public class Note
        {
            public Note(int index, WWWFile.DownloadPath noteImageDownloadPath)
            {
                Index = index;
                NoteImageDownloadPath = noteImageDownloadPath;
            }

            /// <summary>
            /// The fixed row of the judgement in the view.
            /// </summary>
            public int Index { get; private set; }
            public int Count { get; set; }
            public bool IsBest { get; set; }
            public WWWFile.DownloadPath NoteImageDownloadPath { get; private set; }
        }

        // The images of the judgements, by row.
        private static readonly string[] NoteImages = { "note_sperfect", "note_perfect", "note_good", "note_miss" };

        public static WWWFile.DownloadPath ClearedImageDownloadPath { get; private set; }

        public static WWWFile.DownloadPath NoteTitleImageDownloadPath { get; private set; }

        public static FastArray<Note> NoteList { get; private set; }

        public static void Open()
        {
            ClearedImageDownloadPath = MakeDownloadPath("cleared");
            NoteTitleImageDownloadPath = MakeDownloadPath("note_title");
            NoteList = new FastArray<Note>(NoteImages.Length);
            for (int i = 0; i < NoteImages.Length; ++i)
            {
                NoteList.Add(new Note(i, MakeDownloadPath(NoteImages[i])));
            }
        }

        /// <summary>
        /// An image of the result screen on the CDN and its local copy.
        /// </summary>
        private static WWWFile.DownloadPath MakeDownloadPath(string name)
        {
            string url = string.Format("{0}/images/result/{1}.png", AssetControl.CdnAddress, name);
            return new WWWFile.DownloadPath(url, string.Format("{0}/result/{1}.i.bytes", Application.persistentDataPath, name), string.Empty);
        }

        /// <summary>
        /// Clears the counts and the best mark; each note keeps its Index.
        /// </summary>
        public static void ClearNoteList()
        {
            for (int i = 0; i < NoteList.Count; ++i)
            {
                NoteList[i].Count = 0;
                NoteList[i].IsBest = false;
            }
        }
    }
}
