/*
 * Tests whether an object is a MemberExpression from System.Linq.Expressions without throwing.
 */
using System.Linq.Expressions;
using WinRTBridge;

namespace AdReporting
{
  internal sealed class MemberExpressionBridge2
  {
    internal static MemberExpression TryCastToMemberExpression(object value)
    {
      return value as MemberExpression;
    }

    internal MemberExpressionBridge2(nuint dummy)
    {
    }

    /// <summary>
    /// Unwraps args[0] and applies the as-cast, so any other expression kind, or null, gives null
    /// as the result passed on instead of an exception.
    /// </summary>
    public static unsafe long InvokeTryCastToMemberExpression(long instance, long* args)
    {
      return GCHandledObjects.ObjectToGCHandle(MemberExpressionBridge2.TryCastToMemberExpression(GCHandledObjects.GCHandleToObject(*args)));
    }
  }
}
