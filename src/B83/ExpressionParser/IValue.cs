/*
 * Delegate and interface shapes for expression evaluation, where functions take any number of
 * doubles and return one or several.
 */
namespace B83.ExpressionParser
{
    public delegate double ExpressionDelegate(params double[] aParams);

    public interface IValue
    {
        double Value { get; }
    }

    public delegate double[] MultiResultDelegate(params double[] aParams);
}
