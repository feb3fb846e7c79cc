/*
 * Lists message kinds, numbered 0 (CARD) through 3 (GIFT) in declaration order.
 */
namespace com.quaretra.superstar.client.model.type {
    public enum MessageType {
        CARD,
        NOTICE,
        EVENT,
        GIFT
    }
}
