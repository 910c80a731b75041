using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MELVINO.Tests
{
    /// <summary>The rules that the activation jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Both jobs show this exact text when no connection to the KMS server can be made.
        /// </summary>
        const string Unreachable = "激活失败，\r\n无法与KMS服务器创建连接";
        const string OsppPath = @"C:\Program Files\Microsoft Office\Office16\OSPP.VBS";

        [Fact]
        public void PressesThatNeedNoPlatformSendNothing()
        {
            using (var platform = new Platform(null))
            {
                using (var form = Host.Open("Windows 10 Pro"))
                {
                    // A null number and an empty number both get the prompt before any request.
                    Assert.Equal("请输入您的学工号", Host.Press(form, "Button_Windows", null));
                    Assert.Equal("请输入您的学工号", Host.Press(form, "Button_Office", ""));
                    // 激活Office stays usable, so the number can be typed and pressed again.
                    Assert.True(Host.Get<Button>(form, "Button_Office").Enabled);
                }
                using (var form = Host.Open("Windows 7 Ultimate"))
                {
                    // Windows that is already activated needs no platform call.
                    Assert.Equal("当前Windows【Windows 7 Ultimate】已被成功激活。", Host.Press(form, "Button_Windows", "20230001"));
                }
                // Nothing pending on Silent shows that none of these presses reached the platform.
                Assert.False(platform.Silent.Pending());
            }
        }

        [Fact]
        public void ThePlatformsRefusalIsShownAsItsMsg()
        {
            int before = Host.RecordsOf(Host.Records).Length;
            using (var form = Host.Open("Windows 10 Pro"))
            {
                Assert.Equal("学工号不存在", Host.Press(form, "Button_Windows", "19990000"));
                Assert.Equal("学工号不存在", Host.Press(form, "Button_Office", "19990000"));
            }
            // A refusal from the platform adds no record.
            Assert.Equal(before, Host.RecordsOf(Host.Records).Length);
        }

        [Fact]
        public void AnUnreachableKmsServerStopsActivationBeforeAnyCommand()
        {
            // The state file is deleted first, so its absence afterwards shows that no command
            // ran.
            File.Delete(Host.CmdState);
            using (var platform = new Platform("--kms 127.0.0.1:" + Host.FreePort()))
            using (var form = Host.Open("Windows 10 Pro"))
            {
                // Nothing listens on a free port, so the connection check fails before slmgr runs.
                Assert.Equal(Unreachable, Host.Press(form, "Button_Windows", "20230001"));
                Assert.Equal(Unreachable, Host.Press(form, "Button_Office", "20230001"));
                Assert.Empty(Host.RecordsOf(platform.Records));
            }
            Assert.False(File.Exists(Host.CmdState));
        }

        [Fact]
        public void AKmsAddressThatCouldAddACommandIsTurnedAway()
        {
            File.Delete(Host.CmdState);
            using (var form = Host.Open("Windows 10 Pro"))
            {
                // An '&' in the host would chain a second cmd command, and text after the port
                // would add another option, so both are rejected.
                Assert.Equal("激活失败，\r\nKMS服务器地址无效", form.JiHuo_Windows(@"C:\Windows\System32\slmgr.vbs", "127.0.0.1&calc", "Windows Client"));
                Assert.Equal("激活失败，\r\nKMS服务器地址无效", form.JiHuo_Office(OsppPath, "127.0.0.1", "Office 2016", "1688 /act"));
            }
            Assert.False(File.Exists(Host.CmdState));
        }

        [Fact]
        public void ThePlatformsKmsAddressIsSplitIntoHostAndPort()
        {
            int port = Host.FreePort();
            var cases = new Dictionary<string, string>
            {
                { "--kms 127.0.0.1", "skms 127.0.0.1:1688" },
                { "--kms 127.0.0.1:" + port + " --kms-listen " + port, "skms 127.0.0.1:" + port },
            };
            foreach (var settings in cases)
            {
                using (new Platform(settings.Key))
                using (var form = Host.Open("Windows 10 Pro"))
                {
                    Assert.StartsWith("错误: 0xC004F042", Host.Press(form, "Button_Windows", "20230001"));
                }
                // The last line of the state file is the /skms argument that slmgr received.
                string[] state = File.ReadAllLines(Host.CmdState);
                Assert.Equal(settings.Value, state[state.Length - 1]);
            }
        }

        [Fact]
        public void ProductFlagsFollowTheWindowsAndOfficeNames()
        {
            var windows = new Dictionary<string, string>
            {
                { "Windows 7 Professional", "1" }, { "Windows 8.1 Pro", "2" }, { "Windows 11 Pro", "4" },
                { "Windows Server 2008 Enterprise", "30" }, { "Windows Server 2012  Standard", "31" }, { "Windows Server 2016 Datacenter", "32" },
            };
            var office = new Dictionary<string, string>
            {
                { "Office 2010", "20" }, { "Office 2013", "21" }, { "Office 2019", "23" }, { "Office 2021", "24" }, { "Office 2024", "25" },
            };
            using (var form = Host.Open("Windows 10 Pro"))
            {
                // WindowsName is private and is set by reflection, so one form can cover every
                // name.
                var windowsName = typeof(NewPlatForm).GetField("WindowsName", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (var name in windows)
                {
                    windowsName.SetValue(form, name.Key);
                    // Names that contain "Server" go through the Server path.
                    form.JiHuo_Windows(@"C:\Windows\System32\slmgr.vbs", "127.0.0.1", name.Key.Contains("Server") ? "Server" : "Windows Client");
                    Assert.Equal(name.Value, Host.LastRecord(Host.Records)["product_flag"]);
                }
                foreach (var name in office)
                {
                    CommonUtils.OfficeVersionName = name.Key;
                    form.JiHuo_Office(OsppPath, "127.0.0.1", name.Key);
                    Assert.Equal(name.Value, Host.LastRecord(Host.Records)["product_flag"]);
                }
            }
        }

        [Fact]
        public void OfficeIsNamedByItsYearAndEdition()
        {
            // This rewrites the DisplayName of the first Uninstall subkey, so the finally block
            // must restore it for the later tests.
            var uninstall = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", true);
            var entry = uninstall.OpenSubKey(uninstall.GetSubKeyNames()[0], true);
            var cases = new Dictionary<string, string[]>
            {
                { "Microsoft Office Standard 2013 (32-bit)", new[] { "Office 2013", "标准版" } },
                { "Microsoft Office Professional Plus 2016 (64-bit)", new[] { "Office 2016", "专业增强版" } },
            };
            try
            {
                foreach (var name in cases)
                {
                    entry.SetValue("DisplayName", name.Key);
                    entry.Flush();
                    // The year gives the Office name and the edition maps to Chinese. Standard
                    // becomes 标准版 and Professional Plus becomes 专业增强版. The bitness suffix plays no
                    // part.
                    Assert.Equal(new[] { "成功", name.Value[0] }, CommonUtils.Get_OfficeVersionName());
                    Assert.Equal(name.Value[1], CommonUtils.OfficeEditionName);
                }
            }
            finally
            {
                entry.SetValue("DisplayName", "Microsoft Office Professional Plus 2016");
                entry.Flush();
            }
        }

        [Fact]
        public void ErrorCodesAreTranslatedOnlyWhenKnown()
        {
            // A known code gets its meaning and Question added, even with a prefix or surrounding
            // spaces.
            Assert.Equal("错误代码：0xC004C003\r\n可理解为【激活服务器确定指定的产品密钥已被阻止】" + CommonUtils.Question, CommonUtils.ErryCode_Translate("ERROR CODE: 0xC004C003"));
            Assert.StartsWith("错误代码：0x80072EE7\r\n可理解为【无法解析服务器的名称或地址】", CommonUtils.ErryCode_Translate(" 0x80072EE7 "));
            // An unknown code comes back bare, with its prefix removed.
            Assert.Equal("0xC004F042", CommonUtils.ErryCode_Translate("ERROR CODE: 0xC004F042"));
        }

        [Fact]
        public void ApiResultsAreReadAsText()
        {
            const string reply = "{\"code\":1,\"msg\":\"ok\",\"data\":\"kms.example:1688\"}";
            Assert.Equal("1", CommonUtils.GetAPI_JieGuo(reply, "code"));
            Assert.Equal("kms.example:1688", CommonUtils.GetAPI_JieGuo(reply, "data"));
            // A missing key gives an empty string.
            Assert.Equal("", CommonUtils.GetAPI_JieGuo("{\"code\":0,\"msg\":\"no\"}", "data"));
        }

        [Fact]
        public void ExecuteWritesTheCommandsBeforeWaitingForCmd()
        {
            // Running on a task with ten seconds lets a cmd that never exits fail the test instead
            // of hanging it.
            var run = System.Threading.Tasks.Task.Run(() => CommonUtils.Execute(new[] { "wmic os get caption", "" }, 0));
            Assert.True(run.Wait(10000));
            // CAPTION holds the expected OS caption.
            Assert.Contains(System.Environment.GetEnvironmentVariable("CAPTION"), run.Result);
        }

        [Fact]
        public void HttpsRequestsOfferOnlyTls12()
        {
            using (Host.Open("Windows 10 Pro"))
            {
                // The failed request returns an empty string, and it still leaves the process-wide
                // protocol at TLS 1.2 only.
                Assert.Equal("", CommonUtils.GetHttpResponse("https://127.0.0.1:" + Host.FreePort() + "/", 3000));
                Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
            }
        }

        [Fact]
        public void ExeCmdMasksTheKmsAddressAndThePath()
        {
            // The folder also shows in cmd.exe's prompt, outside the echoed command line.
            string folder = System.Environment.CurrentDirectory;
            string output = CommonUtils.ExeCmd("cd /d " + folder + @" & cscript %SystemRoot%\system32\slmgr.vbs /skms 127.0.0.1:1688");
            // The address and the prompt folder are replaced by their DES form under Log_Key, and
            // the folder is followed by '>'.
            Assert.Contains("成功地设置为 " + CommonUtils.Encrypt_DES("127.0.0.1:1688", CommonUtils.Log_Key), output);
            Assert.Contains(CommonUtils.Encrypt_DES(folder, CommonUtils.Log_Key) + ">", output);
            Assert.DoesNotContain("127.0.0.1:1688", output);
            Assert.DoesNotContain(folder, output);
        }
    }
}
