using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WindowsApplication1;
using WindowsApplication1.My;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class Form1Tests : IDisposable
    {
        private readonly string share = Path.Combine(Path.GetTempPath(), "share-" + Guid.NewGuid().ToString("N"));
        private Form1 form;

        //保存分享文件夹后，像 Main 一样创建并显示窗口。
        private Form1 Start()
        {
            Directory.CreateDirectory(share);
            MySettingsProperty.Settings.Path = share;
            MySettingsProperty.Settings.Save();
            form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public void Dispose()
        {
            form?.Close();
            form?.Dispose();
            Directory.Delete(share, true);
        }

        [Fact]
        public void StartShowsAddressesAndSavedFolder()
        {
            Start();
            Assert.Equal("随处分享 v1.0", form.Text);
            Assert.NotEmpty(form.IPList.Items);
            Assert.All(form.IPList.Items.Cast<string>(), a => Assert.Matches(@"^http://.+:10000$", a));
            Assert.Equal(share, form.TextBox1.Text);
            Assert.StartsWith("欢迎！", form.StatusLabel.Text);
        }
    }
}
