namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Level table row, keyed by level. Bonuses are fractions (0.05 is 5%).
    /// </summary>
    public class LevelData
    {
        public short code;
        public int exp;
        public int accrueExp;
        public float scoreBonus;
        public float goldBonus;
    }
}
