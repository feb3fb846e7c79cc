/*
 * Lists purchase states, numbered 0 (BEGIN) through 5 (UNKNOWN) in declaration order.
 */
namespace com.quaretra.superstar.client.model.type {
    public enum PurchaseStatus {
        BEGIN,
        FAIL,
        AVAILABLE,
        COMPLETE,
        ALREADY,
        UNKNOWN
    }
}
