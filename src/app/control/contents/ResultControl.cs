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
            /// <summary>
            /// The fixed row of the judgement in the view.
            /// </summary>
            public int Index { get; private set; }
            public int Count { get; set; }
            public bool IsBest { get; set; }
            public WWWFile.DownloadPath NoteImageDownloadPath { get; private set; }
        }

        public static WWWFile.DownloadPath ClearedImageDownloadPath { get; private set; }

        public static WWWFile.DownloadPath NoteTitleImageDownloadPath { get; private set; }

        public static FastArray<Note> NoteList { get; private set; }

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
