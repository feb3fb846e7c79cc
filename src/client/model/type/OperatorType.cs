/*
 * Names two operators, with ADD as 0 and MULTIPLY as 1.
 */
namespace com.quaretra.superstar.client.model.type
{
    public enum OperatorType
    {
        ADD,
        MULTIPLY
    }
}
