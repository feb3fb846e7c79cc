using System;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The artist table.
    /// </summary>
    public static class ArtistControl
    {
        public class Data
        {
            public short Code { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Position in the group; null when the artist has none.
            /// </summary>
            public PositionType? Position { get; set; }
            public WWWFile.DownloadPath ProfileImageDownloadPath { get; set; }
            public WWWFile.DownloadPath NameImageDownloadPath { get; set; }
            public WWWFile.DownloadPath SmallEmptyImageDownloadPath { get; set; }
            public WWWFile.DownloadPath LargeEmptyImageDownloadPath { get; set; }
        }

        public static Data Find(short code)
        {
            throw new NotImplementedException();
        }
    }
}
