/*
 * Lists music kinds, numbered 0 (FREE) through 3 (SUPER_ACCESS) in declaration order.
 */
namespace com.quaretra.superstar.client.model.type {
    public enum MusicType {
        FREE,
        ONE_DAY_LOCK,
        SPECIAL_ACCESS,
        SUPER_ACCESS
    }
}
