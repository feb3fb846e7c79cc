/*
 * Lists achievement kinds, numbered 0 (CLEAR) through 6 (MISS) in declaration order.
 */
namespace com.quaretra.superstar.client.model.type {
    public enum StarAchieveType {
        CLEAR,
        COMBO,
        SCORE,
        SPERFECT,
        PERFECT,
        GOOD,
        MISS
    }
}
