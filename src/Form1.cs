using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace WindowsApplication1
{
    [DesignerGenerated()]
    public class Form1 : Form
    {

        public Form1()
        {
            FormClosing += Form1_FormClosing;
            Load += Form1_Load;
            dirhtml = "";
            fileshtml = "";
            subdirs = "";
            InitializeComponent();
        }

        //Form 重写处置以清理组件列表。
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //Windows 窗体设计器所必需的
        private System.ComponentModel.IContainer components;

        [AccessedThroughProperty("Button1")]
        private Button _Button1;

        [AccessedThroughProperty("IPList")]
        private ListBox _IPList;

        [AccessedThroughProperty("Label1")]
        private Label _Label1;

        [AccessedThroughProperty("port")]
        private TextBox _port;

        [AccessedThroughProperty("IPListMenu")]
        private ContextMenuStrip _IPListMenu;

        [AccessedThroughProperty("复制ToolStripMenuItem")]
        private ToolStripMenuItem _复制ToolStripMenuItem;

        [AccessedThroughProperty("打开ToolStripMenuItem")]
        private ToolStripMenuItem _打开ToolStripMenuItem;

        [AccessedThroughProperty("GroupBox1")]
        private GroupBox _GroupBox1;

        [AccessedThroughProperty("Button4")]
        private Button _Button4;

        [AccessedThroughProperty("Button3")]
        private Button _Button3;

        [AccessedThroughProperty("Button2")]
        private Button _Button2;

        [AccessedThroughProperty("TextBox1")]
        private TextBox _TextBox1;

        [AccessedThroughProperty("RichTextBox1")]
        private RichTextBox _RichTextBox1;

        [AccessedThroughProperty("StatusStrip1")]
        private StatusStrip _StatusStrip1;

        [AccessedThroughProperty("StatusLabel")]
        private ToolStripStatusLabel _StatusLabel;

        [AccessedThroughProperty("FolderBrowserDialog1")]
        private FolderBrowserDialog _FolderBrowserDialog1;

        [AccessedThroughProperty("刷新地址ToolStripMenuItem")]
        private ToolStripMenuItem _刷新地址ToolStripMenuItem;

        [AccessedThroughProperty("StatusMenu")]
        private ContextMenuStrip _StatusMenu;

        [AccessedThroughProperty("进入主页ToolStripMenuItem")]
        private ToolStripMenuItem _进入主页ToolStripMenuItem;

        [AccessedThroughProperty("检查更新ToolStripMenuItem")]
        private ToolStripMenuItem _检查更新ToolStripMenuItem;

        [AccessedThroughProperty("ToolTip1")]
        private ToolTip _ToolTip1;

        //注意: 以下过程是 Windows 窗体设计器所必需的
        //可以使用 Windows 窗体设计器修改它。  
        //不要使用代码编辑器修改它。
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            Button1 = new Button();
            IPList = new ListBox();
            Label1 = new Label();
            port = new TextBox();
            IPListMenu = new ContextMenuStrip(components);
            复制ToolStripMenuItem = new ToolStripMenuItem();
            打开ToolStripMenuItem = new ToolStripMenuItem();
            刷新地址ToolStripMenuItem = new ToolStripMenuItem();
            GroupBox1 = new GroupBox();
            Button4 = new Button();
            Button3 = new Button();
            Button2 = new Button();
            TextBox1 = new TextBox();
            RichTextBox1 = new RichTextBox();
            StatusStrip1 = new StatusStrip();
            StatusLabel = new ToolStripStatusLabel();
            FolderBrowserDialog1 = new FolderBrowserDialog();
            StatusMenu = new ContextMenuStrip(components);
            进入主页ToolStripMenuItem = new ToolStripMenuItem();
            检查更新ToolStripMenuItem = new ToolStripMenuItem();
            ToolTip1 = new ToolTip(components);
            IPListMenu.SuspendLayout();
            GroupBox1.SuspendLayout();
            StatusStrip1.SuspendLayout();
            StatusMenu.SuspendLayout();
            SuspendLayout();
            // 
            // Button1
            // 
            Button1.Location = new Point(196, 70);
            Button1.Name = "Button1";
            Button1.Size = new Size(75, 23);
            Button1.TabIndex = 0;
            Button1.Text = "开始分享";
            Button1.UseVisualStyleBackColor = true;
            // 
            // IPList
            // 
            IPList.FormattingEnabled = true;
            IPList.ItemHeight = 12;
            IPList.Location = new Point(12, 41);
            IPList.Name = "IPList";
            IPList.Size = new Size(181, 52);
            IPList.TabIndex = 2;
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new Point(199, 47);
            Label1.Name = "Label1";
            Label1.Size = new Size(29, 12);
            Label1.TabIndex = 3;
            Label1.Text = "端口";
            // 
            // port
            // 
            port.Location = new Point(228, 44);
            port.Name = "port";
            port.Size = new Size(42, 21);
            port.TabIndex = 4;
            port.Text = "10000";
            // 
            // IPListMenu
            // 
            IPListMenu.Items.AddRange(new ToolStripItem[] { 复制ToolStripMenuItem, 打开ToolStripMenuItem, 刷新地址ToolStripMenuItem });
            IPListMenu.Name = "IPListMenu";
            IPListMenu.Size = new Size(125, 70);
            // 
            // 复制ToolStripMenuItem
            // 
            复制ToolStripMenuItem.Name = "复制ToolStripMenuItem";
            复制ToolStripMenuItem.Size = new Size(124, 22);
            复制ToolStripMenuItem.Text = "复制";
            // 
            // 打开ToolStripMenuItem
            // 
            打开ToolStripMenuItem.Name = "打开ToolStripMenuItem";
            打开ToolStripMenuItem.Size = new Size(124, 22);
            打开ToolStripMenuItem.Text = "打开";
            // 
            // 刷新地址ToolStripMenuItem
            // 
            刷新地址ToolStripMenuItem.Name = "刷新地址ToolStripMenuItem";
            刷新地址ToolStripMenuItem.Size = new Size(124, 22);
            刷新地址ToolStripMenuItem.Text = "刷新地址";
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(Button4);
            GroupBox1.Controls.Add(Button3);
            GroupBox1.Controls.Add(Button2);
            GroupBox1.Controls.Add(TextBox1);
            GroupBox1.Location = new Point(12, 99);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new Size(259, 76);
            GroupBox1.TabIndex = 5;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "设置共享资源文件夹";
            // 
            // Button4
            // 
            Button4.Location = new Point(178, 47);
            Button4.Name = "Button4";
            Button4.Size = new Size(75, 23);
            Button4.TabIndex = 8;
            Button4.Text = "应用";
            Button4.UseVisualStyleBackColor = true;
            // 
            // Button3
            // 
            Button3.Location = new Point(92, 47);
            Button3.Name = "Button3";
            Button3.Size = new Size(75, 23);
            Button3.TabIndex = 6;
            Button3.Text = "打开文件夹";
            Button3.UseVisualStyleBackColor = true;
            // 
            // Button2
            // 
            Button2.Location = new Point(6, 47);
            Button2.Name = "Button2";
            Button2.Size = new Size(75, 23);
            Button2.TabIndex = 7;
            Button2.Text = "浏览";
            Button2.UseVisualStyleBackColor = true;
            // 
            // TextBox1
            // 
            TextBox1.Location = new Point(6, 20);
            TextBox1.Name = "TextBox1";
            TextBox1.Size = new Size(247, 21);
            TextBox1.TabIndex = 6;
            // 
            // RichTextBox1
            // 
            RichTextBox1.BorderStyle = BorderStyle.None;
            RichTextBox1.Location = new Point(12, 6);
            RichTextBox1.Name = "RichTextBox1";
            RichTextBox1.Size = new Size(259, 34);
            RichTextBox1.TabIndex = 10;
            RichTextBox1.Text = "通过下列地址让您和他人访问您的资源，点击可进行复制/打开操作 内网用户请设置地址映射";
            // 
            // StatusStrip1
            // 
            StatusStrip1.Items.AddRange(new ToolStripItem[] { StatusLabel });
            StatusStrip1.Location = new Point(0, 183);
            StatusStrip1.Name = "StatusStrip1";
            StatusStrip1.Size = new Size(282, 22);
            StatusStrip1.SizingGrip = false;
            StatusStrip1.TabIndex = 11;
            StatusStrip1.Text = "StatusStrip1";
            // 
            // StatusLabel
            // 
            StatusLabel.BackColor = Color.Transparent;
            StatusLabel.Name = "StatusLabel";
            StatusLabel.Size = new Size(273, 17);
            StatusLabel.Text = "欢迎！ - RaldeVik.Net(点击状态栏可打开菜单)";
            // 
            // StatusMenu
            // 
            StatusMenu.Items.AddRange(new ToolStripItem[] { 进入主页ToolStripMenuItem, 检查更新ToolStripMenuItem });
            StatusMenu.Name = "StatusMenu";
            StatusMenu.Size = new Size(131, 48);
            // 
            // 进入主页ToolStripMenuItem
            // 
            进入主页ToolStripMenuItem.Name = "进入主页ToolStripMenuItem";
            进入主页ToolStripMenuItem.Size = new Size(130, 22);
            进入主页ToolStripMenuItem.Text = "进入主页";
            // 
            // 检查更新ToolStripMenuItem
            // 
            检查更新ToolStripMenuItem.Name = "检查更新ToolStripMenuItem";
            检查更新ToolStripMenuItem.Size = new Size(130, 22);
            检查更新ToolStripMenuItem.Text = "检查更新..";
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(6.0f, 12.0f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.White;
            ClientSize = new Size(282, 205);
            Controls.Add(StatusStrip1);
            Controls.Add(RichTextBox1);
            Controls.Add(port);
            Controls.Add(GroupBox1);
            Controls.Add(Label1);
            Controls.Add(IPList);
            Controls.Add(Button1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "随处分享 v1.0";
            IPListMenu.ResumeLayout(false);
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            StatusStrip1.ResumeLayout(false);
            StatusStrip1.PerformLayout();
            StatusMenu.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        internal virtual Button Button1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Button1;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = Button1_Click;
                if (_Button1 != null)
                {
                    _Button1.Click -= eventHandler;
                }

                _Button1 = value;
                if (_Button1 != null)
                {
                    _Button1.Click += eventHandler;
                }
            }
        }

        internal virtual ListBox IPList
        {
            [DebuggerNonUserCode()]
            get
            {
                return _IPList;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = IPList_SelectedIndexChanged;
                if (_IPList != null)
                {
                    _IPList.SelectedIndexChanged -= eventHandler;
                }

                _IPList = value;
                if (_IPList != null)
                {
                    _IPList.SelectedIndexChanged += eventHandler;
                }
            }
        }

        internal virtual Label Label1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                _Label1 = value;
            }
        }

        internal virtual TextBox port
        {
            [DebuggerNonUserCode()]
            get
            {
                return _port;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = port_TextChanged;
                if (_port != null)
                {
                    _port.TextChanged -= eventHandler;
                }

                _port = value;
                if (_port != null)
                {
                    _port.TextChanged += eventHandler;
                }
            }
        }

        internal virtual ContextMenuStrip IPListMenu
        {
            [DebuggerNonUserCode()]
            get
            {
                return _IPListMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                _IPListMenu = value;
            }
        }

        internal virtual ToolStripMenuItem 复制ToolStripMenuItem
        {
            [DebuggerNonUserCode()]
            get
            {
                return _复制ToolStripMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = 复制ToolStripMenuItem_Click;
                if (_复制ToolStripMenuItem != null)
                {
                    _复制ToolStripMenuItem.Click -= eventHandler;
                }

                _复制ToolStripMenuItem = value;
                if (_复制ToolStripMenuItem != null)
                {
                    _复制ToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        internal virtual ToolStripMenuItem 打开ToolStripMenuItem
        {
            [DebuggerNonUserCode()]
            get
            {
                return _打开ToolStripMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = 打开ToolStripMenuItem_Click;
                if (_打开ToolStripMenuItem != null)
                {
                    _打开ToolStripMenuItem.Click -= eventHandler;
                }

                _打开ToolStripMenuItem = value;
                if (_打开ToolStripMenuItem != null)
                {
                    _打开ToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        internal virtual GroupBox GroupBox1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                _GroupBox1 = value;
            }
        }

        internal virtual Button Button4
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Button4;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = Button4_Click;
                if (_Button4 != null)
                {
                    _Button4.Click -= eventHandler;
                }

                _Button4 = value;
                if (_Button4 != null)
                {
                    _Button4.Click += eventHandler;
                }
            }
        }

        internal virtual Button Button3
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Button3;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = Button3_Click;
                if (_Button3 != null)
                {
                    _Button3.Click -= eventHandler;
                }

                _Button3 = value;
                if (_Button3 != null)
                {
                    _Button3.Click += eventHandler;
                }
            }
        }

        internal virtual Button Button2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Button2;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = Button2_Click;
                if (_Button2 != null)
                {
                    _Button2.Click -= eventHandler;
                }

                _Button2 = value;
                if (_Button2 != null)
                {
                    _Button2.Click += eventHandler;
                }
            }
        }

        internal virtual TextBox TextBox1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TextBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = TextBox1_TextChanged;
                if (_TextBox1 != null)
                {
                    _TextBox1.TextChanged -= eventHandler;
                }

                _TextBox1 = value;
                if (_TextBox1 != null)
                {
                    _TextBox1.TextChanged += eventHandler;
                }
            }
        }

        internal virtual RichTextBox RichTextBox1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _RichTextBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                _RichTextBox1 = value;
            }
        }

        internal virtual StatusStrip StatusStrip1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _StatusStrip1;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = StatusStrip1_Click;
                if (_StatusStrip1 != null)
                {
                    _StatusStrip1.Click -= eventHandler;
                }

                _StatusStrip1 = value;
                if (_StatusStrip1 != null)
                {
                    _StatusStrip1.Click += eventHandler;
                }
            }
        }

        internal virtual ToolStripStatusLabel StatusLabel
        {
            [DebuggerNonUserCode()]
            get
            {
                return _StatusLabel;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = StatusLabel_MouseEnter;
                if (_StatusLabel != null)
                {
                    _StatusLabel.MouseEnter -= eventHandler;
                }

                _StatusLabel = value;
                if (_StatusLabel != null)
                {
                    _StatusLabel.MouseEnter += eventHandler;
                }
            }
        }

        internal virtual FolderBrowserDialog FolderBrowserDialog1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _FolderBrowserDialog1;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                _FolderBrowserDialog1 = value;
            }
        }

        internal virtual ToolStripMenuItem 刷新地址ToolStripMenuItem
        {
            [DebuggerNonUserCode()]
            get
            {
                return _刷新地址ToolStripMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = 刷新地址ToolStripMenuItem_Click;
                if (_刷新地址ToolStripMenuItem != null)
                {
                    _刷新地址ToolStripMenuItem.Click -= eventHandler;
                }

                _刷新地址ToolStripMenuItem = value;
                if (_刷新地址ToolStripMenuItem != null)
                {
                    _刷新地址ToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        internal virtual ContextMenuStrip StatusMenu
        {
            [DebuggerNonUserCode()]
            get
            {
                return _StatusMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                _StatusMenu = value;
            }
        }

        internal virtual ToolStripMenuItem 进入主页ToolStripMenuItem
        {
            [DebuggerNonUserCode()]
            get
            {
                return _进入主页ToolStripMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = 进入主页ToolStripMenuItem_Click;
                if (_进入主页ToolStripMenuItem != null)
                {
                    _进入主页ToolStripMenuItem.Click -= eventHandler;
                }

                _进入主页ToolStripMenuItem = value;
                if (_进入主页ToolStripMenuItem != null)
                {
                    _进入主页ToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        internal virtual ToolStripMenuItem 检查更新ToolStripMenuItem
        {
            [DebuggerNonUserCode()]
            get
            {
                return _检查更新ToolStripMenuItem;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                EventHandler eventHandler = 检查更新ToolStripMenuItem_Click;
                if (_检查更新ToolStripMenuItem != null)
                {
                    _检查更新ToolStripMenuItem.Click -= eventHandler;
                }

                _检查更新ToolStripMenuItem = value;
                if (_检查更新ToolStripMenuItem != null)
                {
                    _检查更新ToolStripMenuItem.Click += eventHandler;
                }
            }
        }

        internal virtual ToolTip ToolTip1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ToolTip1;
            }

            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode()]
            set
            {
                _ToolTip1 = value;
            }
        }
        private HttpListener listener;

        private Thread Tr;

        private Thread updateVersion;

        private string page;

        private const string Extension = "zssp";

        private const string version = "1.0";

        public delegate void SetTextCallback(string text);

        private string[] files;

        private string[] Subdirectory;

        private string dirhtml;

        private string fileshtml;

        private string subdirs;

        private void Button1_Click(object sender, EventArgs e)
        {
            if (Operators.CompareString(Button1.Text, "开始分享", false) == 0)
            {
                if (!Directory.Exists(My.MySettingsProperty.Settings.Path))
                {
                    StatusLabel.Text = "启动失败,共享目录路径错误，请重新设置！";
                }
                else
                {
                    Button1.Text = "停止分享";
                    port.Enabled = false;
                    this.listener = new HttpListener();
                    try
                    {
                        this.listener.Prefixes.Add("http://*:" + port.Text + "/");
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        StatusLabel.Text = "端口错误或被占用，无法启动分享！";
                        ThreadProcSafe();
                        ProjectData.ClearProjectError();
                        return;
                    }
                    this.Tr = new Thread(httplisten);
                    StatusLabel.Text = "开启资源分享！";
                    this.Tr.Start();
                }
            }
            else
            {
                Button1.Text = "开始分享";
                StatusLabel.Text = "已关闭资源分享！";
                port.Enabled = true;
                try
                {
                    Tr.Abort();
                    this.listener.Stop();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
        }

        private void httplisten()
        {
            while (true)
            {
                try
                {
                    this.listener.Start();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    SetStatus("端口错误或被占用，无法启动分享！");
                    ThreadProcSafe();
                    Tr.Abort();
                    ProjectData.ClearProjectError();
                }
                HttpListenerContext context = this.listener.GetContext();
                string url = Uri.UnescapeDataString(context.Request.RawUrl);
                subdirs = "";
                if (Operators.CompareString(context.Request.RawUrl, "/", false) == 0 | ISsubdirs(url))
                {
                    SetStatus("客户端请求访问 " + url);
                    try
                    {
                        files = Directory.GetFiles(My.MySettingsProperty.Settings.Path + KeepInShare(subdirs));
                        Subdirectory = Directory.GetDirectories(My.MySettingsProperty.Settings.Path + subdirs);
                        if (Subdirectory.Length != 0)
                        {
                            for (int i = 0; i < Subdirectory.Length; i++)
                            {
                                dirhtml += htmlofdir(Subdirectory[i]);
                            }
                        }

                        if (files.Length != 0)
                        {
                            for (int i = 0; i < files.Length; i++)
                            {
                                fileshtml += htmloffiles(files[i]);
                            }
                        }

                        loadindex(context);
                        dirhtml = "";
                        fileshtml = "";
                        continue;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        loadindex(context, My.Resources.Resources.errorhtml);
                        dirhtml = "";
                        fileshtml = "";
                        ProjectData.ClearProjectError();
                        continue;
                    }
                }
                if (Operators.CompareString(context.Request.RawUrl, "/favicon.ico", false) == 0)
                {
                    context.Response.Close();
                    continue;
                }
                if (!(Operators.CompareString(ExtensionIS(context.Request.RawUrl), Extension, false) == 0) &
                    !(Operators.CompareString(ExtensionIS(context.Request.RawUrl), "", false) == 0))
                {
                    SetStatus("客户端请求下载 " + url);
                    download(context, url.Replace('/', Path.DirectorySeparatorChar));
                    continue;
                }
                page = HttpUtility.UrlDecode(context.Request.Url.LocalPath.Replace('/', Path.DirectorySeparatorChar));
                page = Files_Dirs_Name(page);
                if (Operators.CompareString(ExtensionIS(page), Extension, false) == 0)
                {
                    ImgLoad(context, page);
                }
                else
                {
                    context.Response.Close();
                }
            }
        }

        private void ThreadProcSafe()
        {
            SetText("开始分享");
        }

        private void SetText(string text)
        {
            if (Button1.InvokeRequired)
            {
                var d = new SetTextCallback(SetText);
                Invoke(d, new object[] { text });
            }
            else
            {
                Button1.Text = text;
                port.Enabled = true;
            }
        }

        private void SetStatus(string text)
        {
            if (StatusStrip1.InvokeRequired)
            {
                var d = new SetTextCallback(SetStatus);
                BeginInvoke(d, new object[] { text });
            }
            else
            {
                StatusLabel.Text = text;
            }
        }

        private string KeepInShare(string path)
        {
            string folder = Path.GetFullPath(My.MySettingsProperty.Settings.Path + Path.DirectorySeparatorChar);
            if (!Path.GetFullPath(My.MySettingsProperty.Settings.Path + path).StartsWith(folder, StringComparison.Ordinal))
            {
                throw new UnauthorizedAccessException();
            }

            return path;
        }

        private void download(HttpListenerContext ctx, string path)
        {
            FileStream fileStream;
            try
            {
                fileStream = new FileStream(My.MySettingsProperty.Settings.Path + KeepInShare(path), FileMode.Open, FileAccess.Read);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                loadindex(ctx, My.Resources.Resources.errordownload);
                ProjectData.ClearProjectError();
                return;
            }

            ctx.Response.AddHeader("Content-Disposition",
                "attachment; filename=" + HttpUtility.UrlEncode(Files_Dirs_Name(path)));
            var binaryReader = new BinaryReader(fileStream);
            var fileInfo = Microsoft.VisualBasic.FileIO.FileSystem.GetFileInfo(My.MySettingsProperty.Settings.Path + path);
            var response = ctx.Response;
            response.ContentLength64 = fileInfo.Length;
            Stream responseStream = response.OutputStream;
            int chunkSize = 10000000;
            int chunks = checked((int)(fileInfo.Length / chunkSize));
            for (int i = 1; i <= chunks; i++)
            {
                byte[] buffer = binaryReader.ReadBytes(chunkSize);
                try
                {
                    responseStream.Write(buffer, 0, chunkSize);
                    continue;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    binaryReader.Close();
                    ProjectData.ClearProjectError();
                    return;
                }
            }

            if (fileInfo.Length % chunkSize != 0L)
            {
                int count = checked((int)(fileInfo.Length - (long)chunks * chunkSize));
                byte[] buffer2 = binaryReader.ReadBytes(count);
                try
                {
                    responseStream.Write(buffer2, 0, count);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    binaryReader.Close();
                    ProjectData.ClearProjectError();
                    return;
                }
            }

            fileStream.Close();
            binaryReader.Close();
            try
            {
                responseStream.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void ImgLoad(HttpListenerContext ctx, string filename)
        {
            byte[] bt;
            if (Operators.CompareString(filename, "sharefile.zssp", false) == 0)
            {
                bt = My.Resources.Resources.sharefile;
            }
            else if (Operators.CompareString(filename, "dir.zssp", false) == 0)
            {
                bt = My.Resources.Resources.dir;
            }
            else if (Operators.CompareString(filename, "file.zssp", false) == 0)
            {
                bt = My.Resources.Resources.file;
            }
            else
            {
                bt = My.Resources.Resources.sharefile;
            }

            var response = ctx.Response;
            try
            {
                response.ContentLength64 = bt.Length;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            Stream responseStream = response.OutputStream;
            try
            {
                responseStream.Write(bt, 0, bt.Length);
                responseStream.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void loadindex(HttpListenerContext ctx, string errorhtml = "")
        {
            string html = "";
            if (Operators.CompareString(errorhtml, "", false) == 0)
            {
                html = My.Resources.Resources.html_hend_and_body + dirhtml + fileshtml + My.Resources.Resources.html结束;
            }
            else
            {
                html = errorhtml;
            }

            var bytes = Encoding.UTF8.GetBytes(html);
            var response = ctx.Response;
            try
            {
                response.ContentLength64 = bytes.Length;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            Stream responseStream = response.OutputStream;
            try
            {
                responseStream.Write(bytes, 0, bytes.Length);
                responseStream.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private string ExtensionIS(string rawurl)
        {
            int dot = Strings.InStrRev(rawurl, ".", -1, CompareMethod.Binary);
            string result;
            if (dot != 0)
            {
                result = Strings.Mid(rawurl, checked(dot + 1));
            }
            else
            {
                result = "";
            }

            return result;
        }

        private string Files_Dirs_Name(string path)
        {
            int separator = Strings.InStrRev(path, Path.DirectorySeparatorChar.ToString(), -1, CompareMethod.Binary);
            string result;
            if (separator != 0)
            {
                result = Strings.Mid(path, checked(separator + 1));
            }
            else
            {
                result = "";
            }

            return result;
        }

        private string hyperlink(string path)
        {
            return Strings.Mid(path, checked(My.MySettingsProperty.Settings.Path.Length + 1)).Replace("%", "%25").Replace("#", "%23").Replace("?", "%3F");
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                Tr.Abort();
                this.listener.Stop();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            SetIPList();
            TextBox1.Text = My.MySettingsProperty.Settings.Path;
            StatusLabel.Text = "欢迎！ - RaldeVik.Net(点击状态栏可打开菜单)";
            ToolTip1.SetToolTip(StatusStrip1, StatusLabel.Text);
        }

        private void IPList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Conversions.ToBoolean(
                Operators.NotObject(Operators.CompareObjectEqual(IPList.SelectedItem, null, false))))
            {
                IPListMenu.Show(Cursor.Position);
            }
        }

        private void 复制ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.SetText(Conversions.ToString(IPList.SelectedItem));
                StatusLabel.Text = "地址已复制至剪贴板，使用Ctrl+V粘贴。";
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                StatusLabel.Text = "权限不足，无法复制！";
                ProjectData.ClearProjectError();
            }
        }

        private void 打开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewLateBinding.LateCall(null, typeof(Process), "Start", new object[]
            {
                RuntimeHelpers.GetObjectValue(IPList.SelectedItem)
            }, null, null, null, true);
            StatusLabel.Text =
                Conversions.ToString(Operators.ConcatenateObject("已在浏览器打开", RuntimeHelpers.GetObjectValue(IPList.SelectedItem)));
        }

        private void port_TextChanged(object sender, EventArgs e)
        {
            StatusLabel.Text = "更改端口号为： " + port.Text;
            SetIPList();
        }

        private void SetIPList()
        {
            IPAddress[] addresses = Dns.GetHostByName(Dns.GetHostName()).AddressList;
            IPList.Items.Clear();
            for (int i = 0; i < addresses.Length; i++)
                IPList.Items.Add("http://" + addresses[i] + ":" + port.Text);
        }

        private void TextBox1_TextChanged(object sender, EventArgs e)
        {
            StatusLabel.Text = "您已更改分享文件夹的路径，请按应用保存设置！";
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog1.SelectedPath = "";
            if (FolderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                TextBox1.Text = FolderBrowserDialog1.SelectedPath;
            }
        }

        private void Button4_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(TextBox1.Text))
            {
                StatusLabel.Text = "指定目录不存在，请重新设置！";
            }
            else
            {
                if (Operators.CompareString(Strings.Mid(TextBox1.Text, TextBox1.Text.Length, 1), Path.DirectorySeparatorChar.ToString(), false) == 0)
                {
                    TextBox1.Text = Strings.Mid(TextBox1.Text, 1, checked(TextBox1.Text.Length - 1));
                }

                My.MySettingsProperty.Settings.Path = TextBox1.Text;
                My.MySettingsProperty.Settings.Save();
                StatusLabel.Text = "成功应用指定文件夹！";
            }
        }

        private void Button3_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(My.MySettingsProperty.Settings.Path))
            {
                StatusLabel.Text = "无法打开或目录不存在，请重新设置！";
            }
            else
            {
                Process.Start(My.MySettingsProperty.Settings.Path);
            }
        }

        private string htmlofdir(string path)
        {
            return
                My.Resources.Resources.文件夹首部 + hyperlink(path) + My.Resources.Resources.文件夹中部 + Files_Dirs_Name(path) +
                My.Resources.Resources.文件夹尾部;
        }

        private string htmloffiles(string path)
        {
            return
                My.Resources.Resources.文件html后跟超链接 + hyperlink(path) + My.Resources.Resources.文件html后跟文件名称 + Files_Dirs_Name(path) +
                My.Resources.Resources.文件html后跟文件扩展名 + ExtensionIS(path) + My.Resources.Resources.文件html后跟文件大小 +
                Conversions.ToString(Math.Round(Microsoft.VisualBasic.FileIO.FileSystem.GetFileInfo(path).Length / 1024.0, 1)) + "KB" +
                My.Resources.Resources.文件html尾部;
        }

        private bool ISsubdirs(string url)
        {
            bool result;
            if (Operators.CompareString(ExtensionIS(url), "", false) == 0)
            {
                subdirs = url.Replace('/', Path.DirectorySeparatorChar);
                result = true;
            }
            else
            {
                subdirs = "";
                result = false;
            }

            return result;
        }

        private void 刷新地址ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetIPList();
            StatusLabel.Text = "已重新生成分享地址！";
        }

        private void StatusStrip1_Click(object sender, EventArgs e)
        {
            StatusMenu.Show(Cursor.Position);
        }

        private void 进入主页ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://share.raldevik.example/");
        }

        private void GetVersion()
        {
            var wc = new WebClient();
            string latest;
            string url = "http://share.raldevik.example/Update.html";

            try
            {
                latest = wc.DownloadString(url);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Interaction.MsgBox("无法连接服务器！", MsgBoxStyle.OkOnly, "检查更新");
                SetStatus("更新检查失败！");
                ProjectData.ClearProjectError();
                return;
            }

            if (latest.Length == 3)
            {
                if (Operators.CompareString(latest, version, false) == 0)
                {
                    Interaction.MsgBox("已是最新版本！", MsgBoxStyle.OkOnly, "检查更新");
                    SetStatus("更新检查完成！");
                }
                else
                {
                    if (Interaction.MsgBox("最新版本是 v" + latest + " ,点击 确认 可立即前往官网下载更新！", MsgBoxStyle.OkCancel, "检查更新") ==
                        MsgBoxResult.Ok)
                    {
                        Process.Start("http://share.raldevik.example/");
                    }

                    SetStatus("更新检查完成！");
                }
            }
            else
            {
                Interaction.MsgBox("无法连接服务器！", MsgBoxStyle.OkOnly, "检查更新");
                SetStatus("更新检查失败！");
            }
        }

        private void 检查更新ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StatusLabel.Text = "正在检查更新...";
            updateVersion = new Thread(GetVersion);
            updateVersion.Start();
        }

        private void StatusLabel_MouseEnter(object sender, EventArgs e)
        {
            ToolTip1.SetToolTip(StatusStrip1, StatusLabel.Text);
        }
    }
}
