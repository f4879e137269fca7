/*
 * Lists five aggregation kinds, numbered 0 to 4 in declaration order.
 */
namespace Microsoft.Applications.Telemetry
{
    using System.CodeDom.Compiler;

    public enum AggregateType
    {
        Sum,
        Maximum,
        Minimum,
        SumOfSquares,
        Average
    }
}
