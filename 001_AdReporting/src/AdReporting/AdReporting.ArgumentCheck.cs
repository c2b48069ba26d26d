/*
 * Argument checks that throw ArgumentNullException. The expression forms run a lambda such as ()
 * => x to get both the value and a name for the exception, then pass them to the plain
 * value-and-name checks. The Invoke methods read their arguments from a pointer, call a check and
 * return -1.
 */
using System;
using System.Linq.Expressions;
using WinRTBridge;

namespace AdReporting
{
    class ArgumentGuard
    {
        public ArgumentGuard()
        {
        }

        /// <summary>
        /// Compiles and runs the lambda with its body boxed to object, so the value is read before
        /// the name is worked out. A conversion body, as when a value-type member is boxed, takes
        /// its name from the converted member (or the operand's text otherwise) and also throws
        /// here on a null value. A plain member access gives the member's name, and any other body
        /// gives its own text.
        /// </summary>
        internal static void GetMemberNameAndValue(Expression<Func<object>> expression, out string name, out object value)
        {
            UnaryExpression converted = Expression.Convert(expression.Body, typeof(object));
            Func<object> getter = Expression.Lambda<Func<object>>(converted).Compile();
            value = getter();
            if (expression.Body is UnaryExpression)
            {
                UnaryExpression unary = (UnaryExpression)expression.Body;
                if (unary.Operand.NodeType == ExpressionType.MemberAccess)
                {
                    MemberExpression member = unary.Operand as MemberExpression;
                    name = member.Member.Name;
                }
                else {
                    name = unary.Operand.ToString();
                }
                ThrowIfNull(value, name);
                return;
            }

            if (expression.Body is MemberExpression)
            {
                MemberExpression member = (MemberExpression)expression.Body;
                name = member.Member.Name;
                return;
            }
            name = expression.Body.ToString();
        }

        internal static void ThrowIfNullOrEmpty(Expression<Func<object>> expression)
        {
            string name;
            object value;
            GetMemberNameAndValue(expression, out name, out value);
            // The as cast turns any non-string value into null, so a non-string argument also
            // throws.
            string text = value as string;
            ThrowIfNullOrEmpty(text, name);
        }

        internal static void ThrowIfNull(Expression<Func<object>> expression)
        {
            string name;
            object value;
            GetMemberNameAndValue(expression, out name, out value);
            ThrowIfNull(value, name);
        }

        internal static void ThrowIfNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// An empty string throws ArgumentNullException too, the same as null.
        /// </summary>
        internal static void ThrowIfNullOrEmpty(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// Ignores its argument and runs the parameterless constructor.
        /// </summary>
        protected internal ArgumentGuard(nuint dummy) : this()
        {
        }

        public unsafe static long InvokeThrowIfNullExpression(long instance, long* args)
        {
            ThrowIfNull((Expression<Func<object>>)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1L;
        }

        /// <summary>
        /// args[0] is a GC handle to the value and args[1] is a pointer to a UTF-16 name string. -1
        /// is returned once the check passes.
        /// </summary>
        public unsafe static long InvokeThrowIfNullWithName(long instance, long* args)
        {
            ThrowIfNull(WinRTBridge.GCHandledObjects.GCHandleToObject(*args), System.Runtime.InteropServices.Marshal.PtrToStringUni(*(IntPtr*)(args + 1)));
            return -1L;
        }

        public unsafe static long InvokeThrowIfNullOrEmptyExpression(long instance, long* args)
        {
            ThrowIfNullOrEmpty((Expression<Func<object>>)WinRTBridge.GCHandledObjects.GCHandleToObject(*args));
            return -1L;
        }

        public unsafe static long InvokeThrowIfNullOrEmptyWithName(long instance, long* args)
        {
            ThrowIfNullOrEmpty(System.Runtime.InteropServices.Marshal.PtrToStringUni(*(IntPtr*)args), System.Runtime.InteropServices.Marshal.PtrToStringUni(*(IntPtr*)(args + 1)));
            return -1L;
        }
    }
}
