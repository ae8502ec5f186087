using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using WindowsApplication1.My;
using WindowsApplication1.My.Resources;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class Form1Tests : IDisposable
    {
        private readonly string share = Path.Combine(Path.GetTempPath(), "share-" + Guid.NewGuid().ToString("N"));
        private readonly int freePort = FreePort();
        private Form1 form;

        //保存分享文件夹后，像 Main 一样创建并显示窗口。
        private void Start()
        {
            Directory.CreateDirectory(share);
            MySettingsProperty.Settings.Path = share;
            MySettingsProperty.Settings.Save();
            form = new Form1();
            form.Show();
            Application.DoEvents();
        }

        //在空闲端口上开始分享，等到端口可连接；工作线程碰窗口就抛出异常，如在调试器下。
        private void Share()
        {
            Control.CheckForIllegalCrossThreadCalls = true;
            Start();
            form.port.Text = freePort.ToString();
            form.Button1.PerformClick();
            WaitFor(() => Connects(freePort));
        }

        private string Url(string path)
        {
            return "http://127.0.0.1:" + freePort + path;
        }

        private static WebClient Client()
        {
            return new WebClient { Proxy = null, Encoding = Encoding.UTF8 };
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static bool Connects(int port)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        //工作线程把状态栏的改动交给窗口线程，所以等待时处理窗口消息。
        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        //让替身更新服务器（或无人监听的端口）作代理，检查更新，返回消息框的按钮数并按最后一个按钮关闭它。
        private int CheckForUpdate(string latest)
        {
            int proxyPort = FreePort();
            var server = latest == null ? null : Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update-server.py") + "\" " + latest + " " + proxyPort) { UseShellExecute = false });
            try
            {
                if (server != null)
                {
                    WaitFor(() => Connects(proxyPort));
                }
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + proxyPort);
                form.检查更新ToolStripMenuItem.PerformClick();
                Form box = null;
                WaitFor(() => Application.OpenForms.Count > 1 && (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "检查更新")) != null);
                var buttons = box.Controls.OfType<Button>().ToList();
                box.Invoke(new Action(buttons.Last().PerformClick));
                WaitFor(() => form.StatusLabel.Text != "正在检查更新...");
                return buttons.Count;
            }
            finally
            {
                server?.Kill();
            }
        }

        public void Dispose()
        {
            Control.CheckForIllegalCrossThreadCalls = false;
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

        [Fact]
        public void SharingListsRootAndSubfolder()
        {
            Directory.CreateDirectory(Path.Combine(share, "子目录+"));
            File.WriteAllBytes(Path.Combine(share, "数据#1.bin"), new byte[2048]);
            File.WriteAllText(Path.Combine(share, "子目录+", "b.txt"), "b");
            Directory.CreateDirectory(Path.Combine(share, "many"));
            for (int i = 0; i < 2000; i++)
            {
                File.WriteAllText(Path.Combine(share, "many", i + ".txt"), "");
            }
            Share();
            Assert.Equal("停止分享", form.Button1.Text);
            Assert.False(form.port.Enabled);
            string root = Client().DownloadString(Url("/"));
            WaitFor(() => form.StatusLabel.Text == "客户端请求访问 /");
            Assert.StartsWith(Resources.html_hend_and_body, root);
            Assert.Contains(Resources.文件夹首部 + "/子目录+" + Resources.文件夹中部 + "子目录+" + Resources.文件夹尾部, root);
            Assert.Contains("/数据%231.bin" + Resources.文件html后跟文件名称 + "数据#1.bin" + Resources.文件html后跟文件扩展名 + "bin" +
                Resources.文件html后跟文件大小 + "2KB" + Resources.文件html尾部, root);
            string sub = Client().DownloadString(Url("/" + Uri.EscapeDataString("子目录") + "+"));
            Assert.Contains("/子目录+/b.txt" + Resources.文件html后跟文件名称 + "b.txt", sub);
            Assert.DoesNotContain("数据#1.bin", sub);

            //浏览器在页面写出前断开，分享照常继续。
            var gone = new TcpClient("127.0.0.1", freePort);
            var request = Encoding.ASCII.GetBytes("GET /many HTTP/1.1\r\nHost: x\r\n\r\n");
            gone.GetStream().Write(request, 0, request.Length);
            System.Threading.Thread.Sleep(100);
            gone.LingerState = new LingerOption(true, 0);
            gone.Close();
            Assert.Contains("数据#1.bin", Client().DownloadString(Url("/")));
        }

        [Fact]
        public void SharingDownloadsFileAndImages()
        {
            var bytes = new byte[30000];
            new Random(1).NextBytes(bytes);
            Directory.CreateDirectory(Path.Combine(share, "c++"));
            File.WriteAllBytes(Path.Combine(share, "c++", "a b#1.dat"), bytes);
            Share();
            var client = Client();
            using (File.OpenRead(Path.Combine(share, "c++", "a b#1.dat")))
            {
                Assert.Equal(bytes, client.DownloadData(Url("/c++/a%20b%231.dat")));
            }
            Assert.Equal("attachment; filename=a+b%231.dat", client.ResponseHeaders["Content-Disposition"]);
            Assert.Equal(Resources.dir, client.DownloadData(Url("/c++/dir.zssp")));
            Assert.Equal(Resources.file, client.DownloadData(Url("/file.zssp")));
            Assert.Equal(Resources.sharefile, client.DownloadData(Url("/sharefile.zssp")));
        }

        [Fact]
        public void SharingAnswersErrorPages()
        {
            Share();
            var client = Client();
            Assert.Equal(Resources.errordownload, client.DownloadString(Url("/missing.txt")));
            Assert.Null(client.ResponseHeaders["Content-Disposition"]);
            Assert.Equal(Resources.errorhtml, Client().DownloadString(Url("/nosuchfolder")));

            //共享文件夹之外的文件和文件夹都不给出。
            File.WriteAllText(share + ".txt", "outside");
            try
            {
                Assert.Equal(Resources.errordownload, Client().DownloadString(Url("/..%252f" + Path.GetFileName(share) + ".txt")));
            }
            finally
            {
                File.Delete(share + ".txt");
            }
            Assert.Equal(Resources.errorhtml, Client().DownloadString(Url("/..%2f..")));
        }

        [Fact]
        public void StartFailsWithoutFolderOrWhenPortIsTaken()
        {
            Start();
            MySettingsProperty.Settings.Path = Path.Combine(share, "gone");
            form.Button1.PerformClick();
            Assert.StartsWith("启动失败", form.StatusLabel.Text);
            Assert.Equal("开始分享", form.Button1.Text);

            MySettingsProperty.Settings.Path = share;
            var taken = new TcpListener(IPAddress.Any, freePort);
            taken.Start();
            try
            {
                form.port.Text = freePort.ToString();
                form.Button1.PerformClick();
                WaitFor(() => form.StatusLabel.Text.StartsWith("端口错误或被占用"));
                WaitFor(() => form.Button1.Text == "开始分享");
                Assert.True(form.port.Enabled);
            }
            finally
            {
                taken.Stop();
            }
        }

        [Fact]
        public void StopAndCloseFreeThePort()
        {
            Share();
            form.Button1.PerformClick();
            Assert.Equal("开始分享", form.Button1.Text);
            Assert.True(form.port.Enabled);
            WaitFor(() => !Connects(freePort));

            form.Button1.PerformClick();
            WaitFor(() => Connects(freePort));
            form.Close();
            WaitFor(() => !Connects(freePort));
        }

        [Fact]
        public void ApplyFolderChecksItDropsTrailingSeparatorAndSaves()
        {
            Start();
            form.TextBox1.Text = Path.Combine(share, "gone");
            form.Button4.PerformClick();
            Assert.StartsWith("指定目录不存在", form.StatusLabel.Text);
            Assert.Equal(share, MySettingsProperty.Settings.Path);

            string folder = Directory.CreateDirectory(Path.Combine(share, "新文件夹")).FullName;
            form.TextBox1.Text = folder + Path.DirectorySeparatorChar;
            form.Button4.PerformClick();
            Assert.Equal("成功应用指定文件夹！", form.StatusLabel.Text);
            Assert.Equal(folder, form.TextBox1.Text);
            MySettingsProperty.Settings.Reload();
            Assert.Equal(folder, MySettingsProperty.Settings.Path);
        }

        [Fact]
        public void OpenFolderReportsMissingFolder()
        {
            Start();
            MySettingsProperty.Settings.Path = Path.Combine(share, "gone");
            form.Button3.PerformClick();
            Assert.StartsWith("无法打开或目录不存在", form.StatusLabel.Text);
        }

        [Fact]
        public void PortChangeRebuildsAddresses()
        {
            Start();
            form.port.Text = "8080";
            Assert.Equal("更改端口号为： 8080", form.StatusLabel.Text);
            Assert.NotEmpty(form.IPList.Items);
            Assert.All(form.IPList.Items.Cast<string>(), a => Assert.Matches(@"^http://.+:8080$", a));
        }

        [Fact]
        public void AddressMenuCopiesAndRefreshes()
        {
            Start();
            form.IPList.SelectedIndex = 0;
            Assert.True(form.IPListMenu.Visible);
            form.复制ToolStripMenuItem.PerformClick();
            Assert.Equal("地址已复制至剪贴板，使用Ctrl+V粘贴。", form.StatusLabel.Text);
            Assert.Equal((string)form.IPList.Items[0], Clipboard.GetText());

            form.刷新地址ToolStripMenuItem.PerformClick();
            Assert.Equal("已重新生成分享地址！", form.StatusLabel.Text);
            Assert.Null(form.IPList.SelectedItem);
            Assert.NotEmpty(form.IPList.Items);
        }

        [Fact]
        public void UpdateCheckAgainstStandInServer()
        {
            Start();
            Assert.Equal(1, CheckForUpdate("1.0"));
            Assert.Equal("更新检查完成！", form.StatusLabel.Text);
            Assert.Equal(2, CheckForUpdate("1.1"));
            Assert.Equal("更新检查完成！", form.StatusLabel.Text);
            Assert.Equal(1, CheckForUpdate("1.0.1"));
            Assert.Equal("更新检查失败！", form.StatusLabel.Text);
            Assert.Equal(1, CheckForUpdate(null));
            Assert.Equal("更新检查失败！", form.StatusLabel.Text);
        }
    }
}
