/*
 * Stands in for StringLeak, a StringBuilder formatting library that no registry serves: the
 * Concat and ConcatFormat extensions the game calls, handed on to Append and AppendFormat.
 */
namespace StringLeak
{
    using System.Text;

    public static class StringBuilderExtensions
    {
        public static StringBuilder Concat(this StringBuilder builder, int value)
        {
            return builder.Append(value);
        }

        public static StringBuilder ConcatFormat<A>(this StringBuilder builder, string format, A arg1)
        {
            return builder.AppendFormat(format, arg1);
        }

        public static StringBuilder ConcatFormat<A, B>(this StringBuilder builder, string format, A arg1, B arg2)
        {
            return builder.AppendFormat(format, arg1, arg2);
        }
    }
}
