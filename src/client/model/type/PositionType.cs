/*
 * Lists three positions, numbered VOCAL 0, DANCE 1 and RHYTHM 2.
 */
namespace com.quaretra.superstar.client.model.type {
    public enum PositionType {
        VOCAL,
        DANCE,
        RHYTHM
    }
}
