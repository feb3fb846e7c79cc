namespace com.quaretra.superstar.app.control.based
{
    /// <summary>
    /// Observer ids of inventory additions. They are plain ints for ObserverMap, numbered apart
    /// from Define.VIEW_EVENT (101..701).
    /// </summary>
    public static class ObserverKey
    {
        public const int InventoryAdded_EasyForceClear_Forge = 801;
        public const int InventoryAdded_NormalForceClear_Forge = 802;
        public const int InventoryAdded_HardForceClear_Forge = 803;
        public const int InventoryAdded_ForceClear_Forge = 804;
    }
}
