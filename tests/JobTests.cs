using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MELVINO.Tests
{
    /// <summary>One test a job, through the form as Program starts it.</summary>
    public class JobTests
    {
        [Fact]
        public void StartShowsTheNumberBoxAndBothButtonsAndWritesTheLog()
        {
            using (var form = Host.Open("Windows 10 Pro"))
            {
                var number = Host.Get<TextBox>(form, "TextBox_UserName");
                Assert.True(number.Visible);
                Assert.Equal("请输入学工号", number.Text);
                Assert.False(Host.Get<TextBox>(form, "TextBox_YZM").Visible);
                foreach (string name in new[] { "Button_Windows", "Button_Office" })
                    Assert.True(Host.Get<Button>(form, name).Visible && Host.Get<Button>(form, name).Enabled, name);
                Assert.Equal("激活Windows", Host.Get<Button>(form, "Button_Windows").Text);
                Assert.True(Host.Get<Label>(form, "label2").Visible);
                // The first file in the log folder records the client OS name when the form opens.
                Assert.Contains("当前客户端为【Windows 10 Pro】操作系统", File.ReadAllText(Directory.GetFiles("KMS日志")[0]));
            }
        }

        [Fact]
        public void ActivateWindowsShowsTheKmsRefusalAndReportsIt()
        {
            // Counting the records first proves that exactly one report is added.
            int before = Host.RecordsOf(Host.Records).Length;
            using (var form = Host.Open("Windows 10 Pro"))
            {
                // 0xC004F042 has no translation, so the KMS refusal is shown bare after "错误: ".
                Assert.StartsWith("错误: 0xC004F042", Host.Press(form, "Button_Windows", "20230001"));
            }
            Assert.Equal(before + 1, Host.RecordsOf(Host.Records).Length);
            var record = Host.LastRecord(Host.Records);
            Assert.Equal("Windows", record["ActivationType"]);
            // The refusal is still reported, with status 0 and flag 3 for Windows 10, which falls
            // between 8.1's 2 and 11's 4.
            Assert.Equal("0", record["status"]);
            Assert.Equal("3", record["product_flag"]);
            Assert.Equal("20230001", record["account"]);
            Assert.Equal("Windows 10 Pro", record["banben"]);
        }

        [Fact]
        public void ActivateWinServerAsksForTheServerKmsAndReportsAServer()
        {
            // Only the kms_type=1 answer names a KMS server that is there.
            using (var platform = new Platform("--kms 127.0.0.1:" + Host.FreePort()))
            using (var form = Host.Open("Windows Server 2019 Standard"))
            {
                // A Server name changes the button text to 激活WinServer.
                Assert.Equal("激活WinServer", Host.Get<Button>(form, "Button_Windows").Text);
                Assert.StartsWith("错误: 0xC004F042", Host.Press(form, "Button_Windows", "T2019001"));
                var record = Host.LastRecord(platform.Records);
                Assert.Equal("Server", record["ActivationType"]);
                Assert.Equal("0", record["status"]);
                // Server 2019 takes flag 33, after 30, 31 and 32 for Server 2008, 2012 and 2016.
                Assert.Equal("33", record["product_flag"]);
            }
        }

        [Fact]
        public void ActivateOfficeRunsTheRegisteredOsppAndReportsIt()
        {
            using (var form = Host.Open("Windows 10 Pro"))
            {
                // The Office failure text is "激活失败。" and the raw code, joined by CRLF.
                Assert.Equal("激活失败。\r\n0xC004F042", Host.Press(form, "Button_Office", "20230002"));
            }
            Assert.Equal(@"C:\Program Files\Microsoft Office\Office16\OSPP.VBS", CommonUtils.Office_OSPPVBS_FilePath);
            var record = Host.LastRecord(Host.Records);
            Assert.Equal("Office", record["ActivationType"]);
            Assert.Equal("0", record["status"]);
            // Office 2016 is 22, between 21 for 2013 and 23 for 2019.
            Assert.Equal("22", record["product_flag"]);
            Assert.Equal("Office 2016", record["banben"]);
        }
    }
}
