/*
 * Lists message states, numbered 0 (UNCONFIRMED) through 3 (EXPIRED) in declaration order.
 */
namespace com.quaretra.superstar.client.model.type {
    public enum MessageStatus {
        UNCONFIRMED,
        OPENED,
        DELETED,
        EXPIRED
    }
}
