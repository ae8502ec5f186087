// Stand-in for the VB runtime (Microsoft.VisualBasic.dll), which Debian's Mono lacks:
// the CompilerServices members that the VB compiler's output in src/Form1.cs calls.
using System;
using System.Reflection;

namespace Microsoft.VisualBasic.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DesignerGeneratedAttribute : Attribute
    {
    }

    public static class ProjectData
    {
        //VB 的 Err 对象所指的异常。
        [ThreadStatic]
        private static Exception projectError;

        public static void SetProjectError(Exception ex)
        {
            projectError = ex;
        }

        public static void ClearProjectError()
        {
            projectError = null;
        }
    }

    public static class Conversions
    {
        public static bool ToBoolean(object Value)
        {
            return Value != null && Convert.ToBoolean(Value);
        }

        public static string ToString(object Value)
        {
            return Value == null ? null : Convert.ToString(Value);
        }
    }

    public static class Operators
    {
        //Nothing 视为空字符串；TextCompare 为 False 时按二进制比较。
        public static int CompareString(string Left, string Right, bool TextCompare)
        {
            int result = TextCompare
                ? string.Compare(Left ?? "", Right ?? "", StringComparison.CurrentCultureIgnoreCase)
                : string.CompareOrdinal(Left ?? "", Right ?? "");
            return Math.Sign(result);
        }

        public static object CompareObjectEqual(object Left, object Right, bool TextCompare)
        {
            if ((Left == null || Left is string) && (Right == null || Right is string))
            {
                return CompareString((string)Left, (string)Right, TextCompare) == 0;
            }

            return Equals(Left, Right);
        }

        public static object NotObject(object Operand)
        {
            return !Conversions.ToBoolean(Operand);
        }

        public static object ConcatenateObject(object Left, object Right)
        {
            return Conversions.ToString(Left) + Conversions.ToString(Right);
        }
    }

    public static class NewLateBinding
    {
        //按运行时参数类型选择重载并调用。
        public static object LateCall(object Instance, Type Type, string MemberName, object[] Arguments,
            string[] ArgumentNames, Type[] TypeArguments, bool[] CopyBack, bool IgnoreReturn)
        {
            var flags = BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.IgnoreCase;
            try
            {
                return (Type ?? Instance.GetType()).InvokeMember(MemberName, flags, null, Instance, Arguments);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}
