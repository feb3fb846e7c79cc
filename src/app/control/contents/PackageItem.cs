namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// A reward item as shown to the player: its icon and quantity. The icon is a code within
    /// its icon type: an ItemCategory for NORMAL and CARD_PACK, a card code for CARD, a box
    /// number for GIFT_BOX and an artist code for BIRTH_DAY.
    /// </summary>
    public class PackageItem
    {
        private short? icon;

        public PackageItem(short? iconType, short? icon, int? quantity)
        {
            this.IconType = iconType;
            this.icon = icon;
            this.Quantity = quantity;
        }

        public short? IconType { get; private set; }

        public int? Quantity { get; private set; }

        /// <summary>
        /// True when the row describes a reward: icon type, icon and quantity are all set.
        /// </summary>
        public bool IsValid
        {
            get { return IconType.HasValue && icon.HasValue && Quantity.HasValue; }
        }

        private WWWFile.DownloadPath IconDownloadPath_;
        public WWWFile.DownloadPath IconDownloadPath
        {
            get
            {
                if (IconDownloadPath_ == null)
                {
                    string url = string.Format(AssetControl.PATH_URL_IMAGE_ICON, AssetControl.CdnAddress, IconType, icon);
                    IconDownloadPath_ = new WWWFile.DownloadPath(url, AssetControl.MakeIconImageFilePath(IconType.Value, icon.Value), UriQuery.ExtractQueryText(url));
                }
                return IconDownloadPath_;
            }
        }
    }
}
