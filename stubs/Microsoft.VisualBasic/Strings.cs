// Stand-in for the VB runtime (Microsoft.VisualBasic.dll), which Debian's Mono lacks:
// Strings, CompareMethod, Interaction.MsgBox, MsgBoxStyle, MsgBoxResult, FileIO.FileSystem, as src/Form1.cs calls them.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.VisualBasic
{
    public enum CompareMethod
    {
        Binary = 0,
        Text = 1
    }

    public enum MsgBoxStyle
    {
        OkOnly = 0,
        OkCancel = 1
    }

    public enum MsgBoxResult
    {
        Ok = 1,
        Cancel = 2
    }

    public static class Strings
    {
        //从 Start 起（从 1 开始）向左查找，返回最后一次出现的位置，找不到为 0。
        public static int InStrRev(string StringCheck, string StringMatch, int Start = -1, CompareMethod Compare = CompareMethod.Binary)
        {
            if (Start == 0 || Start < -1)
            {
                throw new ArgumentException("Argument 'Start' must be greater than zero or equal to -1.", nameof(Start));
            }

            int length = StringCheck == null ? 0 : StringCheck.Length;
            if (Start == -1)
            {
                Start = length;
            }

            if (Start > length || length == 0)
            {
                return 0;
            }

            if (string.IsNullOrEmpty(StringMatch))
            {
                return Start;
            }

            var comparison = Compare == CompareMethod.Binary ? StringComparison.Ordinal : StringComparison.CurrentCultureIgnoreCase;
            return StringCheck.LastIndexOf(StringMatch, Start - 1, Start, comparison) + 1;
        }

        public static string Mid(string str, int Start)
        {
            return Mid(str, Start, int.MaxValue);
        }

        //从第 Start 个字符（从 1 开始）起取至多 Length 个字符。
        public static string Mid(string str, int Start, int Length)
        {
            if (Start <= 0)
            {
                throw new ArgumentException("Argument 'Start' must be greater than zero.", nameof(Start));
            }

            if (Length < 0)
            {
                throw new ArgumentException("Argument 'Length' must be greater or equal to zero.", nameof(Length));
            }

            if (str == null || Start > str.Length)
            {
                return "";
            }

            return str.Substring(Start - 1, Math.Min(Length, str.Length - Start + 1));
        }
    }

    public static class Interaction
    {
        public static MsgBoxResult MsgBox(object Prompt, MsgBoxStyle Buttons = MsgBoxStyle.OkOnly, object Title = null)
        {
            return (MsgBoxResult)MessageBox.Show(Convert.ToString(Prompt), Convert.ToString(Title), (MessageBoxButtons)Buttons);
        }
    }
}

namespace Microsoft.VisualBasic.FileIO
{
    public static class FileSystem
    {
        public static FileInfo GetFileInfo(string file)
        {
            return new FileInfo(file);
        }
    }
}
