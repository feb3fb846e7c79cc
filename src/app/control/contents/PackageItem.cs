using System;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// A reward item as shown to the player: its icon and quantity.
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
        /// True when the icon names a known item.
        /// </summary>
        public bool IsValid
        {
            get { throw new NotImplementedException(); }
        }

        public WWWFile.DownloadPath IconDownloadPath
        {
            get { throw new NotImplementedException(); }
        }
    }
}
