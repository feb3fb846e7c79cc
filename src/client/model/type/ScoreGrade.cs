/*
 * Grades run 0 to 8, three stars per difficulty in order; None is -1, below every grade.
 */
namespace com.quaretra.superstar.client.model.type
{
    public enum ScoreGrade {
        None = -1,
        EASY_ONE_STAR,
        EASY_TWO_STAR,
        EASY_THREE_STAR,
        NORMAL_ONE_STAR,
        NORMAL_TWO_STAR,
        NORMAL_THREE_STAR,
        HARD_ONE_STAR,
        HARD_TWO_STAR,
        HARD_THREE_STAR,
    }
}
