// Stand-in for the Boo runtime's late-bound operators (Boo.Lang.Runtime.RuntimeServices) that
// code compiled from UnityScript calls: equality, arithmetic, unboxing, coercion and callables.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static bool IsNumber(object o) => o is int || o is float || o is double || o is long || o is short || o is byte;

        /// <summary>Numbers compare by value across types, strings by value, anything else by Equals.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null)
                return lhs == rhs;
            if (IsNumber(lhs) && IsNumber(rhs))
                return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        /// <summary>op_Addition/Subtraction/Multiply/Division on numbers (int when both are whole, else float); addition with a string concatenates.</summary>
        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (operatorName == "op_Addition" && (lhs is string || rhs is string))
                return Text(lhs) + Text(rhs);
            if (!IsNumber(lhs) || !IsNumber(rhs))
                throw new InvalidOperationException(operatorName + " is not defined for " + lhs + " and " + rhs);
            // Here a double operand is narrowed to float and the result is a float, whereas the
            // Boo runtime keeps double precision when either side is double.
            if (lhs is float || lhs is double || rhs is float || rhs is double)
            {
                float a = Convert.ToSingle(lhs), b = Convert.ToSingle(rhs);
                // Only the four basic arithmetic operators are handled here; any other, such as
                // op_Modulus, throws MissingMethodException, while the Boo runtime also handles
                // those on primitive numbers.
                return operatorName switch
                {
                    "op_Addition" => a + b,
                    "op_Subtraction" => a - b,
                    "op_Multiply" => a * b,
                    "op_Division" => (object)(a / b),
                    _ => throw new MissingMethodException(operatorName),
                };
            }
            int x = Convert.ToInt32(lhs), y = Convert.ToInt32(rhs);
            return operatorName switch
            {
                "op_Addition" => x + y,
                "op_Subtraction" => x - y,
                "op_Multiply" => x * y,
                "op_Division" => (object)(x / y),
                _ => throw new MissingMethodException(operatorName),
            };
        }

        static string Text(object o) => Convert.ToString(o, CultureInfo.InvariantCulture);

        public static float UnboxSingle(object value) => Convert.ToSingle(value, CultureInfo.InvariantCulture);

        public static int UnboxInt32(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value))
                return value;
            if (toType == typeof(string))
                return Text(value);
            return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
        }

        /// <summary>A Type is constructed with the arguments converted to its constructor's parameters; a delegate is invoked.</summary>
        public static object InvokeCallable(object target, object[] args)
        {
            if (target is Type type)
            {
                ConstructorInfo ctor = type.GetConstructors().First(c => c.GetParameters().Length == args.Length);
                object[] converted = ctor.GetParameters().Select((p, i) => Coerce(args[i], p.ParameterType)).ToArray();
                return ctor.Invoke(converted);
            }
            return ((Delegate)target).DynamicInvoke(args);
        }

        public static string op_Addition(string lhs, string rhs) => lhs + rhs;

        public static string op_Addition(string lhs, object rhs) => lhs + Text(rhs);
    }
}
