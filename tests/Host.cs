using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MELVINO.Tests
{
    /// <summary>
    /// Drives NewPlatForm on the stand-in Windows that stubs/run prepares: its scratch folder (the
    /// folder of PLATFORM_RECORDS, the platform stand-in's records), its registry, and stubs/ first
    /// on PATH.
    /// </summary>
    static class Host
    {
        public static readonly string Records = Environment.GetEnvironmentVariable("PLATFORM_RECORDS");
        public static readonly string Stubs = Environment.GetEnvironmentVariable("PATH").Split(':')[0];
        public static readonly string CmdState;

        static Host()
        {
            Environment.CurrentDirectory = Path.GetDirectoryName(Records);
            CmdState = Path.GetFullPath("cmd.state");
        }

        /// <summary>Creates and shows the form as Program does, on a Windows of that name.</summary>
        public static NewPlatForm Open(string productName)
        {
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\").SetValue("ProductName", productName);
            var form = new NewPlatForm();
            form.Show();
            return form;
        }

        public static T Get<T>(NewPlatForm form, string field)
        {
            return (T)typeof(NewPlatForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Types the 学工号 (unless null), presses the button and returns the label's last word.</summary>
        public static string Press(NewPlatForm form, string button, string account)
        {
            if (account != null)
                Get<TextBox>(form, "TextBox_UserName").Text = account;
            var label = Get<Label>(form, "Label_TiShi");
            label.Text = "";
            Get<Button>(form, button).PerformClick();
            for (int i = 0; i < 600 && (label.Text == "" || label.Text.Contains("请稍后")); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return label.Text;
        }

        public static string[] RecordsOf(string file)
        {
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        public static Dictionary<string, object> LastRecord(string file)
        {
            string[] records = RecordsOf(file);
            return (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(records[records.Length - 1]);
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// Points baseDomain, for the forms created while it lives, at another platform stand-in started
    /// with these settings, or with none at a port that accepts connections and never answers.
    /// </summary>
    sealed class Platform : IDisposable
    {
        readonly string saved = NewPlatForm.baseDomain;
        readonly Process process;
        public readonly TcpListener Silent;
        public readonly string Records = Path.GetTempFileName();

        public Platform(string settings)
        {
            int port = Host.FreePort();
            if (settings == null)
            {
                Silent = new TcpListener(IPAddress.Loopback, port);
                Silent.Start();
            }
            else
            {
                process = Process.Start(new ProcessStartInfo("python3", Host.Stubs + "/platform.py " + port + " " + Records + " --kms-listen 0 " + settings) { UseShellExecute = false });
                for (int i = 0; i < 100 && !Answers(port); i++)
                    Thread.Sleep(100);
            }
            NewPlatForm.baseDomain = "http://127.0.0.1:" + port;
        }

        static bool Answers(int port)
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

        public void Dispose()
        {
            NewPlatForm.baseDomain = saved;
            if (Silent != null)
                Silent.Stop();
            if (process != null)
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
