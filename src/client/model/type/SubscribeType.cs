/*
 * NORMAL is set to -1, so SUPER becomes 0 and SPECIAL 1.
 */
namespace com.quaretra.superstar.client.model.type {
    public enum SubscribeType {
        NORMAL = -1,
        SUPER,
        SPECIAL
    }
}
