namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Card rule table row, keyed by CardGrade: a card's score and energy at level 1 and what each
    /// level adds, the highest level, and the rhythm points a level of the card sells for.
    /// </summary>
    public class CardGradeData
    {
        public short code;
        public int maxLevel;
        public int score;
        public int scoreUp;
        public int energy;
        public int energyUp;
        public int sellPrice;
    }
}
