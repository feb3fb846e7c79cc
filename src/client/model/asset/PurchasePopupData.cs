using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Purchase popup table row. type is a button type (0 BUY, 1 SHOP), usescene a scene
    /// (0 LOBBY, 1 GAMEOVER, 2 INVENTORY, 3 SHOP), refer a shop tab; popupimgurl a URL.
    /// </summary>
    public class PurchasePopupData
    {
        public short code;
        public Language language;
        public short type;
        public short usescene;
        public short refer;
        public short orderIndex;
        public string popupimgurl;
    }
}
