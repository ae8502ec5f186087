using System.Resources;

namespace WindowsApplication1.My.Resources
{
    //强类型资源类，读取 My/Resources.resx：分享网页的各段 HTML 与网页图片。
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("WindowsApplication1.My.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }

        internal static string html_hend_and_body
        {
            get
            {
                return ResourceManager.GetString("html_hend_and_body");
            }
        }

        internal static string 文件夹首部
        {
            get
            {
                return ResourceManager.GetString("文件夹首部");
            }
        }

        internal static string 文件夹中部
        {
            get
            {
                return ResourceManager.GetString("文件夹中部");
            }
        }

        internal static string 文件夹尾部
        {
            get
            {
                return ResourceManager.GetString("文件夹尾部");
            }
        }

        internal static string 文件html后跟超链接
        {
            get
            {
                return ResourceManager.GetString("文件html后跟超链接");
            }
        }

        internal static string 文件html后跟文件名称
        {
            get
            {
                return ResourceManager.GetString("文件html后跟文件名称");
            }
        }

        internal static string 文件html后跟文件扩展名
        {
            get
            {
                return ResourceManager.GetString("文件html后跟文件扩展名");
            }
        }

        internal static string 文件html后跟文件大小
        {
            get
            {
                return ResourceManager.GetString("文件html后跟文件大小");
            }
        }

        internal static string 文件html尾部
        {
            get
            {
                return ResourceManager.GetString("文件html尾部");
            }
        }

        internal static string html结束
        {
            get
            {
                return ResourceManager.GetString("html结束");
            }
        }

        internal static string errorhtml
        {
            get
            {
                return ResourceManager.GetString("errorhtml");
            }
        }

        internal static string errordownload
        {
            get
            {
                return ResourceManager.GetString("errordownload");
            }
        }

        internal static byte[] sharefile
        {
            get
            {
                return (byte[])ResourceManager.GetObject("sharefile");
            }
        }

        internal static byte[] dir
        {
            get
            {
                return (byte[])ResourceManager.GetObject("dir");
            }
        }

        internal static byte[] file
        {
            get
            {
                return (byte[])ResourceManager.GetObject("file");
            }
        }
    }
}
