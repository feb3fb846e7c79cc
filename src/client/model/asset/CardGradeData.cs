namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Card rule table row, keyed by CardGrade: a card's score and energy at level 1 and what each
    /// level adds, and the highest level. The row's sellPrice is read by the server only.
    /// </summary>
    public class CardGradeData
    {
        public short code;
        public int maxLevel;
        public int score;
        public int scoreUp;
        public int energy;
        public int energyUp;
    }
}
