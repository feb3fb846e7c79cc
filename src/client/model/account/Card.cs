namespace com.quaretra.superstar.client.model.account
{
    /// <summary>
    /// A card as the server sends it (inside RecentProvide.context and with the profile):
    /// objectID names the owned card, code its row of the card table, grade a CardGrade;
    /// isEquip while it is in its artist's slot of the group.
    /// </summary>
    public class Card
    {
        public long objectID;
        public short code;
        public int level;
        public int grade;
        public bool isEquip;
    }
}
