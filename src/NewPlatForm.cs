/*
 * Runs a form that activates Windows or Office against a KMS server handed out by a web platform.
 * Loading reads the OS name, bitness, MAC and IPv4 address into fields, then shows the buttons the
 * app settings allow. Each click starts a background task that checks the inputs and asks the
 * platform's get_info endpoint for a KMS address using the account and code text. It then probes
 * that host and port, finds an activation script and passes it to JiHuo_Windows or JiHuo_Office.
 * Those two run the script through CommonUtils.ExeCmd, turn its output into a label message and
 * report the outcome, through the shared status field, to the add_log endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Configuration;
using System.Management;
using System.Drawing;


namespace MELVINO
{
    public partial class NewPlatForm : Form
    {
        /// <summary>
        /// Read once, when the type is first used. Every platform URL below is this value with a
        /// fixed path appended, so a change to the setting takes effect only when the program next
        /// starts.
        /// </summary>
        public static string baseDomain = System.Configuration.ConfigurationManager.AppSettings["baseDomain"];
        string WinFormPath = string.Empty;//特定客户端上   KMS可执行文件所在目录
        string locationPath = string.Empty;//特定客户端上  备用激活文件所在目录
        /// <summary>
        /// Boolean.Parse accepts only "true" or "false", ignoring case and surrounding spaces. A
        /// missing or other value throws while the static fields are set up, before any form is
        /// created. The three flags are applied to the buttons and the support label at the end of
        /// Form1_Load.
        /// </summary>
        public static Boolean showWindowsBut= Boolean.Parse(System.Configuration.ConfigurationManager.AppSettings["showWindowsBut"]);//是否显示激活windows按钮
        public static Boolean showOfficeBut = Boolean.Parse(System.Configuration.ConfigurationManager.AppSettings["showOfficeBut"]);//是否显示激活office按钮
        public static Boolean showMobileNumber = Boolean.Parse(System.Configuration.ConfigurationManager.AppSettings["showMobileNumber"]);//是否显示技术支持电话
        string WindowsName = string.Empty;//windows操作系统版本系列名称
        string ComputerName = string.Empty;//计算机名称
        string ip = string.Empty;//ip
        string mac = string.Empty;//mac地址
        /// <summary>
        /// Shared between runs: JiHuo_Windows and JiHuo_Office set it to "0" or "1" and send it as
        /// the status query value. A Windows run whose script output holds neither "错误" nor "成功"
        /// keeps the value left by the previous click.
        /// </summary>
        string status = "1";//激活状态，成功为1，失败为0
        string OperatingSystemLanguage = System.Globalization.CultureInfo.InstalledUICulture.LCID.ToString();//系统语言版本

        /// <summary>
        /// Mode switch read by Form1_Load and both click handlers. With 2 only the account box
        /// shows, and the Windows handler fills the code box with a filler value. With 3 both boxes
        /// hide and both get the filler. Values 1 and any other show and require both boxes, but
        /// the Windows handler acts only for 1, 2 and 3.
        /// </summary>
        int YES_OR_NO_YZM = 2;//是否显示验证码输入框 1是 2否 3显示学工号输入框但是点击激活Windows和Office按钮时自动赋予默认值
        string NO_YZM_KMS_Server_IP = "192.168.4.165";//在YES_OR_NO_YZM==3时
        //时生效，机器自动设置以下KMS服务器IP地址， 并且不需要验证用户身份和获取激活文件的API接口地址
        int NO_YZM_KMS_Server_PortNumber = 1688;//在YES_OR_NO_YZM==3时
        //时生效，机器自动设置以下端口号，并且不需要验证用户身份和获取激活文件的API接口地址
        string Log_Key = "KEY_HERE";

        /// <summary>
        /// Endpoint for a replacement product key; the code appends "product_flag=" to complete its
        /// query. As set here it is empty, so both activation methods skip their key-retrieval
        /// steps.
        /// </summary>
        string ActivationgetKey_Url = "";//转化低版本操作系统密钥url

        //校验Windows用户身份，获取KMS服务器IP地址
        string ActivationWindowsServerUrl = baseDomain + "/index/Jihuo/get_info.html?";//Windows Server 激活

        //校验Windows用户身份，获取KMS服务器IP地址
        string ActivationWindowsClient_Or_Office_Url = baseDomain + "/index/Jihuo/get_info.html?";//windows Client 激活Windows 、Office 激活

        //激活结果之后的数据统计
        string ActivationResult_API_Url = baseDomain + "/index/jihuo/add_log.html?";//Windows 客户端  统计API接口地址        
        /// <summary>
        /// Same path as the client endpoint. JiHuo_Windows picks this one when WindowsName contains
        /// "Server" and tags the request with ActivationType=Server.
        /// </summary>
        string ActivationResult_API_Url_Server = baseDomain + "/index/jihuo/add_log.html?";//Windows Server 统计API接口地址

        public NewPlatForm()
        {
            InitializeComponent();
            // Turns off the WinForms cross-thread check for the whole process. The click handlers
            // update labels, text boxes and buttons from Task.Factory.StartNew threads, and the
            // check would otherwise reject those calls.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        //只允许作为命令行参数的地址、端口、密钥字符
        private static bool IsSafeCmdArg(string value)
        {
            // Allows only ASCII letters, digits and the characters . - : _ [ ], and an empty or
            // null value fails. For example "srv-1:1700" passes, while "srv 1" or "a&b" fails
            // because space and & are outside the set. It is used before the KMS host, the port
            // and any fetched key are joined into cmd lines.
            return !string.IsNullOrEmpty(value) && Regex.IsMatch(value, @"^[A-Za-z0-9.\-:_\[\]]+$");
        }

        /// <summary>
        /// Disables both buttons while machine details are gathered, so no click can start before
        /// WindowsName, mac and ip are filled. The buttons come back, per the app settings, at the
        /// end. Each detail is read in its own try, so one failure leaves only that field empty and
        /// is logged.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            Label_TiShi.Text = "正在加载处理...";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            //通过读取窗口更改按钮状态
            this.Button_Windows.Enabled = false;
            this.Button_Office.Enabled = false;

            // Only 2 and 3 are named here. The value 1 falls to default, which shows both boxes
            // and the hint label telling users where to get a code.
            switch (YES_OR_NO_YZM)
            {
                case 2:
                    TextBox_UserName.Visible = true;
                    TextBox_YZM.Visible = false;
                    label1.Visible = false;
                    break;
                case 3:
                    TextBox_UserName.Visible = false;
                    TextBox_YZM.Visible = false;
                    label1.Visible = false;
                    break;
                default:
                    TextBox_UserName.Visible = true;
                    TextBox_YZM.Visible = true;
                    label1.Visible = true;
                    break;
            }

            // Uses the process's current directory, not the executable's folder. The log folder
            // and the extracted Office script land here, while the Windows fallback script is
            // looked up next to the assembly instead.
            WinFormPath = System.Environment.CurrentDirectory;

            if (WinFormPath != null)
            {
                // Log files go to a "KMS日志" subfolder of that directory. This is set before the
                // first CommonUtils.Log call below.
                CommonUtils.LogFilePath = WinFormPath + "\\KMS日志\\";
            }

            #region 获取操作系统的计算机名，版本系统等相关信息
            try
            {
                // Stored in CommonUtils.Windows_WeiShu; this form does not read it again.
                if (Environment.Is64BitOperatingSystem)
                {
                    CommonUtils.Windows_WeiShu = "64位";
                }
                else
                {
                    CommonUtils.Windows_WeiShu = "32位";
                }

                //获取操作系统版本
                RegistryKey key = Registry.LocalMachine;
                // CreateSubKey opens the CurrentVersion key if it exists and creates it otherwise.
                // Its ProductName becomes WindowsName, which later drives the button caption, the
                // Server/client split, the "Ultimate" shortcut and product_flag.
                RegistryKey currentVersionKey = key.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\");

                // If ProductName is absent, GetValue returns null and ToString throws. The catch
                // then leaves WindowsName empty, so the later steps treat the machine as a
                // non-Server client.
                WindowsName = currentVersionKey.GetValue("ProductName").ToString();
                CommonUtils.Log("当前客户端为【" + WindowsName + "】操作系统");

                //Server操作系统
                if (WindowsName.Contains("Server"))
                {
                    // Only the caption changes. The click handler tests WindowsName for "Server"
                    // separately to choose the Server endpoint and the Server product codes.
                    Button_Windows.Text = "激活WinServer";
                }

                // Removes "R2" so the year tests in JiHuo_Windows see only the base name. For
                // example, "Windows Server 2008 R2 Standard" becomes "Windows Server 2008
                // Standard" and maps to the 2008 product code.
                if (WindowsName.Contains("R2"))
                {
                    WindowsName = WindowsName.Replace("R2", "");
                    CommonUtils.Log("经过字符串筛选去掉R2的结果为【" + WindowsName + "】");
                }

                // Any name containing "10" triggers the WMI lookup. The replacement happens only
                // when the caption's tail contains "11", so a name whose tail lacks "11" keeps the
                // registry value.
                if (WindowsName.Contains("10"))
                {
                    //Windows 11 的注册表版本名称仍为Windows 10，通过wmic获取实际的系统名称
                    string caption = CommonUtils.ExeCmd(@" wmic os get caption").Trim();
                    int lt = caption.Length;
                    // Takes the last 30 characters of the trimmed command output. Output shorter
                    // than 30 characters makes Substring throw; the catch below logs it, and
                    // WindowsName keeps the registry value.
                    string last30 = caption.Substring(lt - 30, 30);
                    if (last30.Contains("11"))
                    {
                        // Strips CR and LF only, so WindowsName becomes whatever those 30
                        // characters hold, which may begin part-way through the caption text.
                        WindowsName = Regex.Replace(last30, @"[\r\n]", "");
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.Log("获取当前客户端计算机相关信息时发生异常，错误信息为【" + ex.Message + "】");
            }

            #endregion

            #region 获取计算机IP地址，网络MAC地址

            //获取网络MAC地址
            try
            {
                // Walks WMI network adapter configurations and keeps the MAC of the first one
                // whose IPEnabled is true, so the order WMI returns decides which MAC is used.
                // With none enabled, mac stays empty, and that empty value is later logged and
                // sent to the reporting endpoint.
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        mac = mo["MacAddress"].ToString();
                        break;
                    }
                }
                CommonUtils.Log("已获取到当前客户端的网络Mac地址为【" + mac + "】");

            }
            catch (Exception ex)
            {
                CommonUtils.Log("获取当前客户端网络Mac地址信息时发生异常，错误信息为【" + ex.Message + "】");
            }

            //获取计算机IP地址
            try
            {
                // Resolves the local host name through DNS; a lookup failure is caught and leaves
                // ip empty.
                IPAddress[] addressList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                foreach (IPAddress ipaddress in addressList)
                {
                    // Compares the enum name, so this picks the first IPv4 address of the host
                    // entry and skips IPv6 ones. If there is no IPv4 address, ip stays empty.
                    if (ipaddress.AddressFamily.ToString() == "InterNetwork")
                    {
                        ip = ipaddress.ToString();
                        break;
                    }
                }
                CommonUtils.Log("已获取当前客户端的网络ip地址为【" + ip + "】");
            }
            catch (Exception ex)
            {
                CommonUtils.Log("获取当前客户端网络IP地址信息时发生异常，错误信息为【" + ex.Message + "】");
            }

            #endregion

            // Clears the loading text only after every lookup, including failed ones, has run.
            Label_TiShi.Text = "";
            // Enabled and Visible come from the same app setting, so a hidden button is also
            // disabled.
            this.Button_Windows.Enabled = showWindowsBut;
            this.Button_Windows.Visible = showWindowsBut;
            this.Button_Office.Enabled = showOfficeBut;
            this.Button_Office.Visible = showOfficeBut;
            this.label2.Visible = showMobileNumber;
        }

        #region 激活Office

        /// <summary>
        /// Runs every Office step on a pool thread, so the form stays responsive during network
        /// waits of up to 60 seconds per request and during the script run. The button is disabled
        /// once the inputs pass. Each later branch sets a label message, and most of them also
        /// re-enable the button before returning.
        /// </summary>
        private void Button_Office_Click(object sender, EventArgs e)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Label_TiShi.Text = "正在激活Office中，请稍后...";
                Application.DoEvents();
                //先检测是否符合条件，然后走API

                #region 先简单检测条件是否符合

                switch (YES_OR_NO_YZM)
                {
                    // Mode 1 needs both a real account and a code. Text that still holds the
                    // placeholder counts as missing.
                    case 1:
                        if (TextBox_UserName.Text == string.Empty || TextBox_UserName.Text.Contains("请输入学工号"))
                        {
                            Label_TiShi.Text = "请输入您的学工号";
                            return;
                        }
                        if (TextBox_YZM.Text == string.Empty || TextBox_YZM.Text.Contains("请输入验证码"))
                        {
                            Label_TiShi.Text = "请输入您的验证码";
                            return;
                        }
                        break;
                    case 2:
                        if (TextBox_UserName.Text == string.Empty || TextBox_UserName.Text.Contains("请输入学工号"))
                        {
                            Label_TiShi.Text = "请输入您的学工号";
                            return;
                        }
                        break;
                    // Mode 3 checks nothing; the request below still carries the current text of
                    // both boxes.
                    case 3:

                        break;
                    default:
                        if (TextBox_UserName.Text == string.Empty || TextBox_UserName.Text.Contains("请输入学工号"))
                        {
                            Label_TiShi.Text = "请输入您的学工号";
                            return;
                        }
                        if (TextBox_YZM.Text == string.Empty || TextBox_YZM.Text.Contains("请输入验证码"))
                        {
                            Label_TiShi.Text = "请输入您的验证码";
                            return;
                        }
                        break;
                }
                //激活按钮变灰
                Button_Office.Enabled = false;
                #endregion

                #region 检查编号返回None 说明不存在Office常规安装路径
                try
                {
                    // Only the array's length is used here: an empty array means no Office was
                    // found, and the flow stops before any network call. The version name passed
                    // on later is read from CommonUtils.OfficeVersionName instead.
                    string[] Office_Message_Version = CommonUtils.Get_OfficeVersionName();
                    if (Office_Message_Version.Length == 0)
                    {
                        Label_TiShi.Text = "您的电脑未检测到安装Office,请安装后再试。";
                        return;
                    }
                }

                catch (Exception)
                {
                    // Any exception from the lookup ends the flow with code PTF00001 followed by
                    // CommonUtils.Question.
                    Label_TiShi.Text = "错误：PTF00001\r\n" + CommonUtils.Question;
                    return;
                }
                #endregion
                try
                {
                    // The request object is built only to parse the URL. Its host and port are
                    // logged, but unlike the Windows paths, no reachability probe runs before the
                    // API call.
                    HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(ActivationWindowsClient_Or_Office_Url);
                    string Platform_IP = objRequest.Address.DnsSafeHost; // IP 地址
                    int Platform_Port = objRequest.Address.Port; // 端口号

                    CommonUtils.Log("激活Office时，已获取到校验用户身份的平台IP地址【" + Platform_IP + "】端口号【" + Platform_Port + "】");

                    string yanzheng_api_result = "";
                    string KMS_Server_IP = "";
                    // The logged copy replaces the code value with ***, so the code does not reach
                    // the log. The real request below sends it in the query string.
                    string url = ActivationWindowsClient_Or_Office_Url + "&account=" + TextBox_UserName.Text + "&code=***";
                    CommonUtils.Log("【"+url+ "】");

                    // Waits up to 60000 ms. The URL ends in "?", so the query reads
                    // "?&account=...&code=...", with the values appended as typed.
                    yanzheng_api_result = CommonUtils.GetHttpResponse(ActivationWindowsClient_Or_Office_Url + "&account=" + TextBox_UserName.Text + "&code=" + TextBox_YZM.Text, 60000);

                    // An empty string stands for a failed request; otherwise the platform's reply
                    // is parsed by key.
                    if (yanzheng_api_result == "")
                    {
                        Label_TiShi.Text = "无法连接正版化平台....";
                        Button_Office.Enabled = true;
                        return;
                    }
                    string msg = CommonUtils.GetAPI_JieGuo(yanzheng_api_result, "msg");
                    string code = CommonUtils.GetAPI_JieGuo(yanzheng_api_result, "code");
                    // Only code "1" counts as success, and then data holds the KMS host,
                    // optionally followed by ":port". Any other code puts the platform's msg text
                    // on the label.
                    if (code == "1")
                    {
                        KMS_Server_IP = CommonUtils.GetAPI_JieGuo(yanzheng_api_result, "data");
                    }
                    else
                    {
                        Label_TiShi.Text = msg;
                        Button_Office.Enabled = true;
                        return;
                    }

                    // Reached only after code "1". A null msg still stops the flow with the
                    // generic request-error text.
                    if (msg != null)
                    {
                        string KMS_Port_Number = "1688";
                        if (KMS_Server_IP.Contains(":"))
                        {
                            // Splits "host:port" at the first colon. For "srv:1700", IndexOf gives
                            // 3, Remove(0, 4) leaves "1700", and replacing ":1700" with nothing
                            // leaves "srv". Without a colon the port stays 1688. A non-numeric
                            // port makes int.Parse below throw, which ends in the PTF00002 catch.
                            KMS_Port_Number = KMS_Server_IP.Remove(0, KMS_Server_IP.IndexOf(":") + 1);
                            KMS_Server_IP = KMS_Server_IP.Replace(":" + KMS_Port_Number, "");
                        }
                        CommonUtils.Log("校验身份访问API接口，返回值：KMS_DK【" + KMS_Port_Number + "】KMS_Server_IP为【" + KMS_Server_IP+ "】");

                        //检测API接口返回的KMS服务器地址是否可用                
                        bool Ping_KMS_Server_IP_JG = CommonUtils.ConnectToServer(KMS_Server_IP, int.Parse(KMS_Port_Number));
                        CommonUtils.Log("校验身份访问API接口，返回值：Ping_KMS_Server_IP_JG【" + Ping_KMS_Server_IP_JG + "】");
                        // A failed probe ends here with a connection message, and no script is
                        // run.
                        if (Ping_KMS_Server_IP_JG == true)
                        {
                            //KMS服务器可用，获取Office激活文件路径
                            string[] Office_Message_OSPP = CommonUtils.Get_OfficeOSPPVBS_FilePath();

                            // Element 0 is a status word and element 1 the OSPP.vbs path. Anything
                            // other than "成功" in element 0 stops the flow.
                            if (Office_Message_OSPP[0] != "成功")
                            {
                                Label_TiShi.Text = "安装路径不存在,请安装后再试。";
                                return;
                            }
                            //获取到Office的VBS激活文件路径
                            string Office_OSPP_VBS = Office_Message_OSPP[1];
                            string Activation_Result = "";
                            FileInfo fi = new FileInfo(Office_OSPP_VBS);
                            // A missing file reports attributes that print as "-1", so this string
                            // test serves as the existence check for the script found in the
                            // Office folder.
                            if (fi.Attributes.ToString() != "-1")
                            {
                                //说明Office安装目录里面存在激活文件
                                CommonUtils.Log("激活Office时，已经在客户端本地找到激活文件");
                                // The version argument is passed, but JiHuo_Office reads
                                // CommonUtils.OfficeVersionName itself to choose product_flag.
                                Activation_Result = JiHuo_Office(Office_OSPP_VBS, KMS_Server_IP, CommonUtils.OfficeVersionName, KMS_Port_Number);

                                Label_TiShi.Text = Activation_Result;
                                Button_Office.Enabled = true;
                                return;
                            }
                            else
                            {
                                //在当前客户端没有找到激活文件
                                //将预存的激活文件保存到客户端
                                locationPath = this.WinFormPath + CommonUtils.ospp_file;
                                // Runs when Office's own script is missing: writes the bundled
                                // resource CommonUtils.resFile under the current directory at
                                // CommonUtils.ospp_file, then checks for it again.
                                bool save_vbs_Result = CommonUtils.ExtractResFile(CommonUtils.resFile, locationPath); //提取备用激活文件到当前程序的运行目录下
                                if (save_vbs_Result == true)
                                {
                                    //传送备用激活文件到用户端成功
                                    fi = new FileInfo(locationPath);
                                    // The script that runs is OSPP.vbs in the extracted file's
                                    // folder, whatever name ospp_file gives the extracted file.
                                    if (fi.Attributes.ToString() != "-1")
                                    {
                                        //说明程序运行目录里面存在激活文件
                                        Office_OSPP_VBS = fi.Directory?.ToString() + "\\OSPP.vbs";
                                        CommonUtils.Log("激活Office时，在本地客户端没有找到激活文件，但是在程序运行的目录找到了备用激活文件");
                                        string Activation_Result2 = JiHuo_Office(Office_OSPP_VBS, KMS_Server_IP, CommonUtils.OfficeVersionName, KMS_Port_Number);
                                        Label_TiShi.Text = Activation_Result2;
                                        Button_Office.Enabled = true;
                                        return;

                                    }
                                    else
                                    {
                                        //程序运行目录里面没有找到激活文件
                                        CommonUtils.Log("在客户端本机没有找到激活文件，在程序运行目录也没有找到备用激活文件");
                                        Label_TiShi.Text = "激活失败，\r\n文件缺失未找到激活文件";
                                        Button_Office.Enabled = true;
                                        return;
                                    }
                                }
                                else
                                {
                                    //备用激活文件没有提取成功
                                    Label_TiShi.Text = "激活失败，\r\n文件缺失未找到激活文件";
                                    Button_Office.Enabled = true;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // The KMS host passes through CommonUtils.Encrypt_DES with Log_Key
                            // before logging, while mac and WindowsName are written as read.
                            CommonUtils.Log("当前客户端Mac地址为【" + mac + "】操作系统为【" + WindowsName + "】，无法与KMS服务器【" + CommonUtils.Encrypt_DES(KMS_Server_IP, Log_Key) + "】进行连接。");
                            Label_TiShi.Text = "激活失败，\r\n无法与KMS服务器创建连接";
                            Button_Office.Enabled = true;

                            return;
                        }
                    }
                    else
                    {
                        CommonUtils.Log("Get 校验用户身份API接口返回值为空");
                        Label_TiShi.Text = "请求验证用户身份服务器时，\r\n发生错误，请重试";
                        Button_Office.Enabled = true;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Catches anything from URL parsing, reply parsing, port parsing or the script
                    // run, logs the message and shows PTF00002.
                    CommonUtils.Log("Button_Office_Click【" + ex.Message + "】");
                    Label_TiShi.Text = "激活失败:PTF00002";
                    Button_Office.Enabled = true;
                }
            });
        }

        #endregion

        #region 激活Windows
        /// <summary>
        /// Runs the Windows flow on a pool thread. A name containing "Ultimate" or "旗舰" ends at
        /// once with an already-activated message. Otherwise the flow checks the inputs per mode,
        /// probes and queries the platform, probes the KMS host and hands slmgr.vbs to
        /// JiHuo_Windows. The Server and client branches differ mainly in the kms_type=1 parameter,
        /// the ComputerType passed on, the log detail and some label texts.
        /// </summary>
        private void Button_Windows_Click(object sender, EventArgs e)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // As in the Office handler, the Windows button is disabled only after the input
                // checks pass.
                Label_TiShi.Text = "正在激活Windows中，请稍后...";
                Application.DoEvents();

                // No script or network call happens in this branch, and Button_Windows stays
                // enabled because it was never disabled.
                if (WindowsName.Contains("Ultimate") || WindowsName.Contains("旗舰"))
                {
                    //计算机Windows操作系统已经是旗舰版
                    Label_TiShi.Text = "当前Windows【" + WindowsName + "】已被成功激活。";
                }
                else
                {
                    //Windows操作系统不是旗舰版
                    //读取到用户输入的学工号和验证码 
                    try
                    {
                        bool IsTrueTiShi = false;
                        // Fills the hidden boxes with the filler "jiHuoToolNotNeed" so the checks
                        // below pass; the filler is then sent to the platform as the account or
                        // code. The boxes keep the filler after the click.
                        switch (YES_OR_NO_YZM)
                        {
                            case 2:
                                IsTrueTiShi = true;
                                TextBox_YZM.Text = "jiHuoToolNotNeed";
                                break;
                            case 3:
                                IsTrueTiShi = true;
                                TextBox_UserName.Text = "jiHuoToolNotNeed";
                                TextBox_YZM.Text = "jiHuoToolNotNeed";
                                break;
                        }
                        // For any YES_OR_NO_YZM other than 1, 2 or 3, this block is skipped and
                        // the label keeps the in-progress text.
                        if (YES_OR_NO_YZM == 1 || IsTrueTiShi == true)
                        {
                            if (TextBox_UserName.Text == string.Empty || TextBox_UserName.Text.Contains("请输入学工号"))
                            {
                                Label_TiShi.Text = "请输入您的学工号";
                                return;
                            }
                            if (TextBox_YZM.Text == string.Empty || TextBox_YZM.Text.Contains("请输入验证码"))
                            {
                                Label_TiShi.Text = "请输入您的验证码";
                                return;
                            }
                            //激活按钮变灰
                            Button_Windows.Enabled = false;

                            //Windows Server激活
                            if (WindowsName.Contains("Server"))
                            {
                                Label_TiShi.Text = "正在激活Windows Server中，请稍后...";
                                // The field is built from baseDomain plus a fixed path, so it is
                                // never empty unless reassigned. Only then would the flow end with
                                // the contact-the-administrator message.
                                if (ActivationWindowsServerUrl != string.Empty)
                                {
                                    HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(ActivationWindowsServerUrl);
                                    string Platform_IP = objRequest.Address.DnsSafeHost; // IP 地址
                                    int Platform_Port = objRequest.Address.Port; // 端口号

                                    // Host and port are logged through Encrypt_DES. The Server
                                    // branch then probes them before calling the API, and an
                                    // unreachable platform ends at the cannot-connect message
                                    // below.
                                    CommonUtils.Log("获取到校验用户身份的平台IP地址为【" + CommonUtils.Encrypt_DES(Platform_IP, Log_Key) + "】端口号为【" + CommonUtils.Encrypt_DES(Platform_Port.ToString(), Log_Key) + "】");
                                    //评估是否能访问到校验身份平台
                                    bool Ping_Server_Result = CommonUtils.ConnectToServer(Platform_IP, Platform_Port);

                                    string KMS_Server_IP = "";                                        //KMS服务器IP地址

                                    if (Ping_Server_Result == true)
                                    {
                                        Label_TiShi.Text = "正在激活Windows Server中，请稍后...";
                                        //连接校验身份平台成功
                                        //访问校验身份平台API接口
                                        string api_result = CommonUtils.GetHttpResponse(ActivationWindowsServerUrl + "&account=" + TextBox_UserName.Text + "&code=" + TextBox_YZM.Text + "&kms_type=1", 60000);

                                        // An empty reply ends with the cannot-reach-platform text;
                                        // the client branch shows a different text for the same
                                        // case.
                                        if (api_result == "")
                                        {
                                            Label_TiShi.Text = "无法连接正版化平台....";
                                            Button_Windows.Enabled = true;
                                            return;
                                        }
                                        string msg = CommonUtils.GetAPI_JieGuo(api_result, "msg");
                                        string code = CommonUtils.GetAPI_JieGuo(api_result, "code");
                                        if (code == "1")
                                        {
                                            KMS_Server_IP = CommonUtils.GetAPI_JieGuo(api_result, "data");
                                        }
                                        else
                                        {
                                            Label_TiShi.Text = msg;
                                            Button_Windows.Enabled = true;
                                            return;
                                        }
                                        CommonUtils.Log("激活Windows Server校验用户身份调用API返回值是：msg【" + msg + "】KMS服务器IP地址【" + CommonUtils.Encrypt_DES(KMS_Server_IP, Log_Key) + "】");

                                        // Same host:port split as in the Office flow, with 1688
                                        // when no port is given.
                                        string KMS_PortNumber = "1688";

                                        if (KMS_Server_IP.Contains(":"))
                                        {
                                            KMS_PortNumber = KMS_Server_IP.Remove(0, KMS_Server_IP.IndexOf(":") + 1);
                                            KMS_Server_IP = KMS_Server_IP.Replace(":" + KMS_PortNumber, "");
                                        }

                                        CommonUtils.Log("经过字符串截取获取到KMS服务器IP地址为【" + CommonUtils.Encrypt_DES(KMS_Server_IP, Log_Key) + "】端口号为【" + CommonUtils.Encrypt_DES(KMS_PortNumber, Log_Key) + "】");
                                        //判断KMS服务器是否可用
                                        bool Ping_KMS_Result = CommonUtils.ConnectToServer(KMS_Server_IP, int.Parse(KMS_PortNumber));

                                        if (Ping_KMS_Result == true)
                                        {
                                            Label_TiShi.Text = "正在激活Windows Server中，请稍后...";
                                            CommonUtils.Log("当前客户端Mac地址为【" + mac + "】操作系统为【" + WindowsName + "】，已经和KMS服务器进行连接。开始下一步激活操作");

                                            string Activation_file_path = string.Empty;
                                            //判断Windows 系统目录里面是否存在激活文件                               


                                            FileInfo fi = new FileInfo(@"C:\Windows\System32\slmgr.vbs");
                                            // Tries slmgr.vbs at the fixed System32 path first,
                                            // then slmgr1.vbs beside the running assembly. If
                                            // neither exists, the flow stops with a missing-file
                                            // message.
                                            if (fi.Attributes.ToString() != "-1")
                                            {
                                                //说明Windows c:/Windows/系统文件里面存在激活文件
                                                Activation_file_path = @"C:\Windows\System32\slmgr.vbs";
                                                CommonUtils.Log("已经在客户端本地找到激活文件");
                                                Label_TiShi.Text = JiHuo_Windows(Activation_file_path, KMS_Server_IP, "Server", KMS_PortNumber);
                                                Button_Windows.Enabled = true;
                                                return;
                                            }
                                            else
                                            {
                                                //在当前客户端没有找到激活文件
                                                fi = new FileInfo(Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), "slmgr1.vbs"));
                                                if (fi.Attributes.ToString() != "-1")
                                                {
                                                    //说明Windows 程序运行目录里面存在激活文件
                                                    Activation_file_path = this.GetType().Assembly.Location.Remove(this.GetType().Assembly.Location.LastIndexOf(@"\")) + @"\slmgr1.vbs";
                                                    CommonUtils.Log("在本地客户端没有找到激活文件，但是在程序运行的目录找找到了备用激活文件");
                                                    Label_TiShi.Text = JiHuo_Windows(Activation_file_path, KMS_Server_IP, "Server", KMS_PortNumber);
                                                    Button_Windows.Enabled = true;
                                                    return;
                                                }
                                                else
                                                {
                                                    //程序运行目录里面没有找到激活文件
                                                    Label_TiShi.Text = "激活失败，\r\n文件缺失未找到激活文件";
                                                    Button_Windows.Enabled = true;
                                                    return;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            CommonUtils.Log("当前客户端Mac地址为【" + mac + "】操作系统为【" + WindowsName + "】，无法与KMS服务器进行连接。");
                                            Label_TiShi.Text = "激活失败，\r\n无法与KMS服务器创建连接";
                                            Button_Windows.Enabled = true;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        Label_TiShi.Text = "当前电脑无法连接校验用户身份的平台";
                                        Button_Windows.Enabled = true;
                                        return;
                                    }

                                }
                                else
                                {
                                    CommonUtils.Log("激活【" + WindowsName + "】失败。原因：管理员没有填写校验用户的平台url地址");
                                    Label_TiShi.Text = "操作失败。\r\n没有找到平台地址，请联系管理员";
                                    Button_Windows.Enabled = true;
                                    return;
                                }
                            }
                            else
                            {
                                //当前客户端windows系列版本不是Server
                                CommonUtils.Log("当前客户端要激活Windows");
                                Label_TiShi.Text = "正在激活Windows中，请稍后...";
                                if (ActivationWindowsClient_Or_Office_Url != string.Empty)
                                {
                                    HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(ActivationWindowsClient_Or_Office_Url);
                                    string Platform_IP = objRequest.Address.DnsSafeHost; // IP 地址
                                    int Platform_Port = objRequest.Address.Port; // 端口号
                                    CommonUtils.Log("已获取到校验用户身份的平台IP地址");
                                    //判断计算机是否能访问校验用户身份的服务器
                                    bool Ping_Server_Result = CommonUtils.ConnectToServer(Platform_IP, Platform_Port);
                                    string KMS_Server_IP = "";
                                    if (Ping_Server_Result == true)
                                    {
                                        Label_TiShi.Text = "正在激活Windows中，请稍后...";
                                        // As in the Office flow, the logged URL masks the code
                                        // with ***.
                                        CommonUtils.Log("激活Windows时校验用户身份调用API地址为【" + ActivationWindowsClient_Or_Office_Url + "&account=" + TextBox_UserName.Text + "&code=***】");
                                        string api_result = CommonUtils.GetHttpResponse(ActivationWindowsClient_Or_Office_Url + "&account=" + TextBox_UserName.Text + "&code=" + TextBox_YZM.Text, 60000);
                                        if (api_result == "")
                                        {
                                            // An empty reply is shown here as an error-code style
                                            // message rather than a cannot-connect text. The
                                            // unreachable-platform branch further down does the
                                            // same with another code.
                                            Label_TiShi.Text = "激活失败：0xC004F074";
                                            Button_Windows.Enabled = true;
                                            return;
                                        }
                                        string msg = CommonUtils.GetAPI_JieGuo(api_result, "msg");
                                        string code = CommonUtils.GetAPI_JieGuo(api_result, "code");
                                        if (code == "1")
                                        {
                                            KMS_Server_IP = CommonUtils.GetAPI_JieGuo(api_result, "data");
                                        }
                                        else
                                        {
                                            Label_TiShi.Text = msg;
                                            Button_Windows.Enabled = true;
                                            return;
                                        }

                                        // Reached only after code "1". A null msg ends with the
                                        // generic request-error text before any KMS probe.
                                        if (msg != null)
                                        {
                                            Label_TiShi.Text = "正在激活Windows中，请稍后...";
                                            CommonUtils.Log("激活Windows 校验用户身份调用API接口返回值是：msg【" + msg + "】KMS服务器IP地址信息【" + CommonUtils.Encrypt_DES(KMS_Server_IP, Log_Key) + "】");

                                            string KMS_PortNumber = "1688";

                                            if (KMS_Server_IP.Contains(":"))
                                            {
                                                KMS_PortNumber = KMS_Server_IP.Remove(0, KMS_Server_IP.IndexOf(":") + 1);
                                                KMS_Server_IP = KMS_Server_IP.Replace(":" + KMS_PortNumber, "");
                                            }

                                            CommonUtils.Log("经过字符串截取，获取到的KMS服务器IP地址为【" + KMS_Server_IP + "】端口号为【" + KMS_PortNumber + "】");
                                            //评估是否能访问到KMS服务器
                                            bool Ping_KMS_Result = CommonUtils.ConnectToServer(KMS_Server_IP, int.Parse(KMS_PortNumber));
                                            if (Ping_KMS_Result == true)
                                            {
                                                Label_TiShi.Text = "正在激活Windows中，请稍后...";
                                                CommonUtils.Log("当前客户端Mac地址为【" + mac + "】操作系统为【" + WindowsName + "】，已经和KMS服务器进行连接。开始下一步激活操作");

                                                string Activation_file_path = string.Empty;
                                                //判断Windows 系统目录里面是否存在激活文件

                                                FileInfo fi = new FileInfo(@"C:\Windows\System32\slmgr.vbs");
                                                if (fi.Attributes.ToString() != "-1")
                                                {
                                                    //说明Windows c:/Windows/系统文件里面存在激活文件
                                                    Activation_file_path = @"C:\Windows\System32\slmgr.vbs";
                                                    CommonUtils.Log("已经在客户端本地找到激活文件");
                                                    Label_TiShi.Text = JiHuo_Windows(Activation_file_path, KMS_Server_IP, "Windows Client", KMS_PortNumber);
                                                    Button_Windows.Enabled = true;
                                                    return;
                                                }
                                                else
                                                {
                                                    //在当前客户端没有找到激活文件
                                                    fi = new FileInfo(Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), "slmgr1.vbs"));
                                                    if (fi.Attributes.ToString() != "-1")
                                                    {
                                                        //说明Windows 程序运行目录里面存在激活文件
                                                        Activation_file_path = this.GetType().Assembly.Location.Remove(this.GetType().Assembly.Location.LastIndexOf(@"\")) + @"\slmgr1.vbs";
                                                        CommonUtils.Log("在本地客户端没有找到激活文件，但是在程序运行的目录找找到了备用激活文件");
                                                        Label_TiShi.Text = JiHuo_Windows(Activation_file_path, KMS_Server_IP, "Windows Client", KMS_PortNumber);
                                                        Button_Windows.Enabled = true;
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        //程序运行目录里面没有找到激活文件
                                                        Label_TiShi.Text = "激活失败，\r\n文件缺失未找到激活文件";
                                                        Button_Windows.Enabled = true;
                                                        return;
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                CommonUtils.Log("当前客户端Mac地址为【" + mac + "】操作系统为【" + WindowsName + "】，无法与KMS服务器进行连接。");
                                                Label_TiShi.Text = "激活失败，\r\n无法与KMS服务器创建连接";
                                                Button_Windows.Enabled = true;
                                                return;
                                            }

                                        }
                                        else
                                        {
                                            Label_TiShi.Text = "请求验证用户身份服务器时，\r\n发生错误，请重试";
                                            Button_Windows.Enabled = true;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        Label_TiShi.Text = "激活失败：0xC004F023";
                                        Button_Windows.Enabled = true;
                                        return;
                                    }
                                }
                                else
                                {
                                    CommonUtils.Log("激活【" + WindowsName + "】失败。原因：管理员没有填写校验用户的平台url地址");
                                    Label_TiShi.Text = "操作失败。\r\n没有找到平台地址，请联系管理员";
                                    Button_Windows.Enabled = true;
                                    return;
                                }

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from URL parsing, int.Parse of the port or JiHuo_Windows end
                        // here with PTW00002 and a re-enabled button. One example is a script path
                        // with no backslash.
                        CommonUtils.Log("Button_Windows_Click：" + ex.Message);
                        Label_TiShi.Text = "发生错误：PTW00002";
                        Button_Windows.Enabled = true;
                    }
                }
            });
        }
        #endregion

        #region 激活结果计数

        /// <summary>
        /// Validates the KMS host and port, picks product_flag from WindowsName and ComputerType,
        /// and probes the reporting endpoint. Only then does it set the KMS host with /skms and
        /// activate with -ato through cmd. The output is mapped to a label text, status is set and
        /// the result is reported to add_log; the returned text is what the caller shows. If the
        /// reporting endpoint is unreachable, nothing is run on the machine.
        /// </summary>
        public string JiHuo_Windows(string JiHuo_File_Path, string KMS_Server_IP, string ComputerType, string KMS_Port = "1688")
        {
            #region 当需要调用API接口时
            CommonUtils.Log("执行方法JiHuo_Windows，参数JiHuo_File_Path【" + CommonUtils.Encrypt_DES(JiHuo_File_Path, Log_Key) + "】KMS_Server_IP【" + CommonUtils.Encrypt_DES(KMS_Server_IP, Log_Key) + "】ComputerType【" + ComputerType + "】");

            // Checked before anything runs, because both values are joined into a cmd line. A
            // rejected value returns without touching activation or status.
            if (!IsSafeCmdArg(KMS_Server_IP) || !IsSafeCmdArg(KMS_Port))
            {
                CommonUtils.Log("JiHuo_Windows：KMS服务器地址或端口号包含非法字符");
                Button_Windows.Enabled = true;
                return "激活失败，\r\nKMS服务器地址无效";
            }

            string product_flag = string.Empty;
            string StrDatJG = string.Empty;

            // ComputerType comes from the caller as "Server" or "Windows Client"; any other value
            // leaves product_flag empty.
            if (ComputerType == "Server")
            {
                // Years are tested from oldest to newest. A Server name containing none of these
                // four years leaves product_flag empty.
                if (WindowsName.Contains("2008"))
                {
                    product_flag = "30"; //01、windows server 2008
                }
                else if (WindowsName.Contains("2012"))
                {
                    product_flag = "31"; //02、windows server 2012 
                }
                else if (WindowsName.Contains("2016"))
                {
                    product_flag = "32"; //03、windows server 2016 
                }
                else if (WindowsName.Contains("2019"))
                {
                    product_flag = "33"; //04、windows server 2019
                }
            }
            else if (ComputerType == "Windows Client")
            {
                // Tested in order, so a name containing "7" wins even if it also holds another
                // number. A name matching none of the four, including an empty WindowsName, gets
                // "4" from the last branch.
                if (WindowsName.Contains("7"))
                {
                    product_flag = "1"; //01、windows 7
                }
                else if (WindowsName.Contains("8.1"))
                {
                    product_flag = "2"; //02、windows 8.1 
                }
                else if (WindowsName.Contains("10"))
                {
                    product_flag = "3"; //03、windows 10
                }
                else if (WindowsName.Contains("11"))
                {
                    product_flag = "4"; //04、windows 11
                }
                else
                {
                    product_flag = "4";
                }
            }
            // The reporting endpoint is probed before activation. When it is unreachable, the KMS
            // commands never run and the method returns a failure text instead.
            if (ActivationResult_API_Url != string.Empty)
            {
                HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(ActivationResult_API_Url);
                string Platform_IP = objRequest.Address.DnsSafeHost; // 校验身份平台API  IP 地址
                int Platform_Port = objRequest.Address.Port; // 端口号

                //判断是否能访问API计数统计接口
                bool Ping_Server_Result = CommonUtils.ConnectToServer(Platform_IP, Platform_Port);
                if (Ping_Server_Result == true)
                {
                    // Splits the path into the script's name and its folder, so that "cd /d" lands
                    // in the folder and cscript runs that script there. A path with no '\' makes
                    // LastIndexOf return -1 and Remove throw.
                    string JiHuo_File_Name = JiHuo_File_Path.Substring(JiHuo_File_Path.LastIndexOf(@"\") + 1);
                    JiHuo_File_Path = JiHuo_File_Path.Remove(JiHuo_File_Path.LastIndexOf(@"\"));
                    //①设置KMS服务器
                    string SET_KMSServerIP_JG = CommonUtils.ExeCmd("cd /d " + JiHuo_File_Path + " & cscript " + JiHuo_File_Name + " /skms " + KMS_Server_IP + ":" + KMS_Port);
                    // With host "srv" and port "1700" the command is: cd /d <folder> & cscript
                    // slmgr.vbs /skms srv:1700. Its output is only logged, and its success is not
                    // checked before -ato runs.
                    CommonUtils.Log("SET_KMSServerIP_JG【" + SET_KMSServerIP_JG + "】");

                    //至此Windows 系统激活准备就绪② 开始进行激活操作
                    string JH_Windows_JG = CommonUtils.ExeCmd("cd /d " + JiHuo_File_Path + " & cscript " + JiHuo_File_Name + " -ato");
                    CommonUtils.Log("JH_Windows_JG【" + JH_Windows_JG + "】");
                    // Output mentioning "没有文件扩展" is replaced by a fixed failure text. That text
                    // contains neither "错误" nor "成功", so status keeps its previous value for the
                    // report.
                    if (JH_Windows_JG.Contains("没有文件扩展"))
                    {
                        JH_Windows_JG = "激活失败：0xC004F111";
                        StrDatJG = "激活失败：0xC004F111";
                    }

                    // Failure path: status becomes "0" unless the text afterwards contains the
                    // specific code tested further down, which this code reports as activated.
                    if (JH_Windows_JG.Contains("错误"))
                    {
                        StrDatJG = "当前Windows【" + WindowsName + "】激活失败";
                        // Keeps the output from the first "错误:" onward, dropping what comes before
                        // it. If "错误" appears only without the following colon, IndexOf returns -1
                        // and Remove throws, which surfaces as the caller's PTW00002.
                        JH_Windows_JG = JH_Windows_JG.Remove(0, JH_Windows_JG.IndexOf("错误:"));

                        if (!string.IsNullOrEmpty(ActivationgetKey_Url))
                        {
                            // Only these three codes trigger the key request; product_flag tells
                            // the endpoint which product the key is for.
                            if (JH_Windows_JG.Contains("0x803F7001") || JH_Windows_JG.Contains("0xC004C003") || JH_Windows_JG.Contains("0xC004F017"))
                            {
                                var APIUrl = ActivationgetKey_Url + "product_flag=" + product_flag;
                                var getKeyResult = CommonUtils.GetHttpResponse(APIUrl, 60000);

                                if (getKeyResult != "")
                                {
                                    var getKey_msg = CommonUtils.GetAPI_JieGuo(getKeyResult, "msg");
                                    var getKey_code = CommonUtils.GetAPI_JieGuo(getKeyResult, "code");
                                    if (getKey_code == "1")
                                    {
                                        var newkey = CommonUtils.GetAPI_JieGuo(getKeyResult, "data");
                                        if (!string.IsNullOrEmpty(newkey) && IsSafeCmdArg(newkey))
                                        {
                                            // Installs the fetched key, then reruns -ato from the
                                            // system folder. The new output replaces JH_Windows_JG
                                            // and goes through the checks below. Nothing happens
                                            // if the key is empty, fails IsSafeCmdArg, or the
                                            // endpoint's code is not "1".
                                            CommonUtils.ExeCmd("cscript slmgr.vbs -ipk " + newkey);
                                            JH_Windows_JG = CommonUtils.ExeCmd(@"cscript %SystemRoot%\system32\slmgr.vbs -ato");
                                        }
                                    }
                                }
                            }
                        }

                        // Adds a line break after each Chinese full stop so the label wraps per
                        // sentence.
                        if (JH_Windows_JG.Contains("。"))
                        {
                            JH_Windows_JG = JH_Windows_JG.Replace("。", "。\r\n");
                        }
                        status = "0";
                        // This code is treated as success: the text, StrDatJG and status all
                        // switch to the activated result.
                        if (JH_Windows_JG.Contains("0xC004F038"))
                        {
                            JH_Windows_JG = "当前Windows【" + WindowsName + "】\r\n已被成功激活";
                            StrDatJG = "当前Windows【" + WindowsName + "】已被成功激活";

                            status = "1";
                        }
                    }

                    // Runs after the failure branch too, so any remaining text containing "成功",
                    // including the rewritten activated message, ends with status "1".
                    if (JH_Windows_JG.Contains("成功"))
                    {
                        JH_Windows_JG = "当前Windows【" + WindowsName + "】\r\n已被成功激活";
                        StrDatJG = "当前Windows【" + WindowsName + "】已被成功激活";
                        status = "1";
                    }

                    string api_result = string.Empty;
                    // Tests WindowsName rather than ComputerType, so the endpoint and
                    // ActivationType follow the machine name. StrDatJG goes out as debug and stays
                    // empty when the output matched none of the rules above.
                    if (WindowsName.Contains("Server"))
                    {
                        api_result = CommonUtils.GetHttpResponse(ActivationResult_API_Url_Server + "&account=" + TextBox_UserName.Text + "&mac=" + mac + "&ip=" + ip + "&status=" + status + "&product_flag=" + product_flag + "&debug=" + StrDatJG + "&banben=" + WindowsName+ "&ActivationType=Server", 60000);
                    }
                    else
                    {
                        api_result = CommonUtils.GetHttpResponse(ActivationResult_API_Url + "&account=" + TextBox_UserName.Text + "&mac=" + mac + "&ip=" + ip + "&status=" + status + "&product_flag=" + product_flag + "&debug=" + StrDatJG + "&banben=" + WindowsName + "&ActivationType=Windows", 60000);
                    }
                    // The report's outcome is only logged. The activation text is returned whether
                    // or not the report was accepted.
                    if (!string.IsNullOrEmpty(api_result))
                    {
                        Button_Windows.Enabled = true;
                        var api_msg = CommonUtils.GetAPI_JieGuo(api_result, "msg");
                        var api_code = CommonUtils.GetAPI_JieGuo(api_result, "code");
                        if (api_code == "1")
                        {
                            CommonUtils.Log("JiHuo_Windows：计数平台返回成功");
                        }
                        else
                        {
                            CommonUtils.Log("JiHuo_Windows：" + api_msg);
                        }
                    }
                    // Returns the possibly rewritten script output; the caller puts it on the
                    // label and re-enables the button.
                    return JH_Windows_JG;
                }
                else
                {
                    // Ping_Server_Result is false in this branch, so the message ends in "False".
                    CommonUtils.Log("激活失败，当前电脑无法连接激活结果计数平台，原因是："+ Ping_Server_Result);
                    Button_Windows.Enabled = true;
                    return "激活失败，\r\n当前电脑无法连接激活结果计数平台，\r\n原因是：\r\n"+ Ping_Server_Result;
                }
            }
            else
            {
                CommonUtils.Log("激活【" + WindowsName + "】失败。原因：管理员没有填写校验用户的平台url地址，激活前校验计数API接口");
                Button_Windows.Enabled = true;
                return "操作失败。\r\n没有找到平台地址，\r\n请联系管理员配置计数API接口";
            }
            #endregion
        }

        /// <summary>
        /// Validates host and port, maps CommonUtils.OfficeVersionName to product_flag and probes
        /// the reporting endpoint. It then runs OSPP.vbs in the given folder: /sethst sets the KMS
        /// host, /setprt the port, and /act activates. The output's error line is translated, an
        /// optional key retry runs, status is set and the outcome is reported to add_log. The
        /// returned text is the label message; exceptions are caught here and become PTF00002
        /// unless a result was already set.
        /// </summary>
        public string JiHuo_Office(string JiHuo_File_Path, string KMS_Server_IP, string OfficeVersion, string KMS_Port = "1688")
        {
            string jg = string.Empty;
            try
            {
                // A rejected host or port returns before any command or network call, and the
                // caller re-enables the button again after the return.
                if (!IsSafeCmdArg(KMS_Server_IP) || !IsSafeCmdArg(KMS_Port))
                {
                    CommonUtils.Log("JiHuo_Office：KMS服务器地址或端口号包含非法字符");
                    Button_Office.Enabled = true;
                    return "激活失败，\r\nKMS服务器地址无效";
                }

                string product_flag = string.Empty;

                // 2019 is tested before 2016, 2013 and 2010, and 2021/2024 after them. A name
                // holding several years takes the first match; no match leaves product_flag empty.
                if (CommonUtils.OfficeVersionName.Contains("2019"))
                {
                    product_flag = "23";
                }
                else if (CommonUtils.OfficeVersionName.Contains("2016"))
                {
                    product_flag = "22";
                }
                else if (CommonUtils.OfficeVersionName.Contains("2013"))
                {
                    product_flag = "21";
                }
                else if (CommonUtils.OfficeVersionName.Contains("2010"))
                {
                    product_flag = "20";
                }
                else if (CommonUtils.OfficeVersionName.Contains("2021"))
                {
                    product_flag = "24";
                }
                else if (CommonUtils.OfficeVersionName.Contains("2024"))
                {
                    product_flag = "25";
                }

                // Unlike JiHuo_Windows, there is no empty-URL test: the reporting URL is parsed
                // and probed directly. If it is unreachable, no OSPP command runs.
                HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(ActivationResult_API_Url);
                string Platform_IP = objRequest.Address.DnsSafeHost; // 校验身份平台API  IP 地址
                int Platform_Port = objRequest.Address.Port; // 端口号

                //判断是否能访问API计数统计接口
                bool Ping_Server_Result = CommonUtils.ConnectToServer(Platform_IP, Platform_Port);
                if (Ping_Server_Result == true)
                {
                    // Turns the full script path into its folder by upper-casing the whole path
                    // and removing "OSPP.VBS". For example, "...\Office16\OSPP.vbs" becomes
                    // "...\OFFICE16\", and since Windows paths ignore case, cd /d still reaches
                    // it. A path given as a folder passes through unchanged.
                    if (JiHuo_File_Path.ToUpper().Contains("OSPP.VBS"))
                    {
                        JiHuo_File_Path = JiHuo_File_Path.ToUpper().Replace("OSPP.VBS", "");
                    }
                    // With host "srv" this runs: cd /d <folder> & cscript OSPP.VBS /sethst:srv.
                    // The port is set separately in the next command.
                    string Cmd_Result_Server = CommonUtils.ExeCmd("cd /d " + JiHuo_File_Path + " & cscript OSPP.VBS /sethst:" + KMS_Server_IP);

                    // Only this exact English phrase is recognized. Any other output skips
                    // activation and reporting and returns the 0xC004F005-style text.
                    if (Cmd_Result_Server.Contains("Successfully applied setting"))
                    {
                        // Chains /setprt and /act in one cmd call, so the activation attempt uses
                        // the port just set, and the combined output of both commands is examined.
                        string Cmd_Result_JiHuo = CommonUtils.ExeCmd("cd /d " + JiHuo_File_Path + " &cscript OSPP.VBS /setprt:" + KMS_Port + " &cscript OSPP.VBS /act");
                        CommonUtils.Log("执行激活操作后给的原版处理结果如下【" + Cmd_Result_JiHuo + "】");

                        //处理执行结果信息
                        if (Cmd_Result_JiHuo.Contains("ERROR CODE:"))
                        {

                            // Keeps the text from "ERROR CODE:" up to the first CR LF, so
                            // "...ERROR CODE: <code>\r\nERROR DESCRIPTION..." becomes "ERROR CODE:
                            // <code>". CommonUtils.ErryCode_Translate then produces the text that
                            // the comparisons below test against.
                            string error_code = Cmd_Result_JiHuo.Remove(0, Cmd_Result_JiHuo.IndexOf("ERROR CODE:"));
                            if (error_code.Contains("\r\n"))
                            {
                                error_code = error_code.Remove(error_code.IndexOf("\r\n"));
                            }
                            error_code = CommonUtils.ErryCode_Translate(error_code);
                            jg = "激活失败。" + error_code;
                            Cmd_Result_JiHuo = "激活失败。\r\n" + error_code;
                            // The failure status is set before the retry, so a failed or skipped
                            // retry reports "0".
                            status = "0";
                            // Key retrieval happens only for 0xC004F017 and only when
                            // ActivationgetKey_Url is set. product_flag picks the product key.
                            if (!string.IsNullOrEmpty(ActivationgetKey_Url))
                            {
                                if (error_code == "0xC004F017")
                                {
                                    var APIUrl = ActivationgetKey_Url + "product_flag=" + product_flag;
                                    var getKeyResult = CommonUtils.GetHttpResponse(APIUrl, 60000);

                                    if (getKeyResult != "")
                                    {
                                        var getKey_msg = CommonUtils.GetAPI_JieGuo(getKeyResult, "msg");
                                        var getKey_code = CommonUtils.GetAPI_JieGuo(getKeyResult, "code");
                                        if (getKey_code == "1")
                                        {
                                            var newkey = CommonUtils.GetAPI_JieGuo(getKeyResult, "data");
                                            if (!string.IsNullOrEmpty(newkey) && IsSafeCmdArg(newkey))
                                            {
                                                // Installs the key through both OSPP.VBS /inpkey in
                                                // the Office folder and slmgr.vbs -ipk, then reruns
                                                // /act. The retry's error line is parsed the same
                                                // way and replaces error_code.
                                                CommonUtils.ExeCmd("cd /d " + JiHuo_File_Path + " & cscript OSPP.VBS /inpkey:" + newkey);
                                                CommonUtils.ExeCmd("cscript slmgr.vbs -ipk " + newkey);


                                                Cmd_Result_JiHuo = CommonUtils.ExeCmd("cd /d " + JiHuo_File_Path + " &cscript OSPP.VBS /act");
                                                if (Cmd_Result_JiHuo.Contains("ERROR CODE:"))
                                                {

                                                    error_code = Cmd_Result_JiHuo.Remove(0, Cmd_Result_JiHuo.IndexOf("ERROR CODE:"));
                                                    if (error_code.Contains("\r\n"))
                                                    {
                                                        error_code = error_code.Remove(error_code.IndexOf("\r\n"));
                                                    }
                                                    error_code = CommonUtils.ErryCode_Translate(error_code);
                                                    jg = "激活失败。" + error_code;
                                                    Cmd_Result_JiHuo = "激活失败。\r\n" + error_code;
                                                    status = "0";
                                                }
                                                else
                                                {
                                                    jg = "当前Office已被成功激活";
                                                    Cmd_Result_JiHuo = "当前Office已被成功激活";
                                                    status = "1";
                                                }

                                            }
                                        }
                                    }
                                }
                            }

                            // Checked after any retry, so it tests the retry's translated code
                            // when a retry ran; a match reports activated with status "1".
                            if (error_code == "0xC004F038")
                            {
                                jg = "当前Office已被成功激活";
                                Cmd_Result_JiHuo = "当前Office已被成功激活";
                                status = "1";
                            }
                        }
                        else
                        {
                            // Output without "ERROR CODE:" counts as activated.
                            jg = "当前Office已被成功激活";
                            Cmd_Result_JiHuo = "当前Office已被成功激活";
                            status = "1";
                        }

                        //访问API接口统计本次激活结果
                        string url = ActivationResult_API_Url + "&account=" + TextBox_UserName.Text + "&mac=" + mac + "&ip=" + ip + "&status=" + status + "&product_flag=" + product_flag + "&debug=" + jg + "&banben=" + CommonUtils.OfficeVersionName + "&ActivationType=Office";
                        // The logged and sent URL carries account, mac, ip, status, product_flag,
                        // the jg summary as debug and the Office version name, with values
                        // appended as they are.
                        CommonUtils.Log("url:" + url);
                        string api_result = CommonUtils.GetHttpResponse(url, 60000);
                        // An unreachable report replaces the method's result with the
                        // cannot-reach-platform text, so the activation outcome is not shown to
                        // the user.
                        if (api_result == "")
                        {
                            Button_Office.Enabled = true;
                            return "无法连接正版化平台....";
                        }
                        string msg = CommonUtils.GetAPI_JieGuo(api_result, "msg");
                        string code = CommonUtils.GetAPI_JieGuo(api_result, "code");
                        if (code == "1")
                        {
                            CommonUtils.Log("JiHuo_Office：计数成功");
                        }
                        else
                        {
                            CommonUtils.Log("JiHuo_Office：" + msg);
                        }
                        // After a reply from the reporting call, the label gets the activation
                        // text built above, which has a line break where jg does not.
                        jg = Cmd_Result_JiHuo;
                    }
                    else
                    {
                        // Reached when the /sethst output lacks the success phrase. Nothing is
                        // reported here and status does not change.
                        jg = "激活【" + CommonUtils.OfficeVersionName + "】失败，\r\n错误码：0xC004F005";
                    }
                }
                else
                {
                    CommonUtils.Log("激活失败，当前电脑无法连接激活结果计数平台，");
                    Button_Office.Enabled = true;
                    jg = "激活失败，\r\n当前电脑无法连接激活结果计数平台！";
                }
            }
            catch (Exception ex)
            {
                CommonUtils.Log("JiHuo_Office【" + ex.Message + "】");
                // An error before any result was set shows as a failure, not as an empty label.
                if (jg == string.Empty)
                {
                    jg = "激活失败:PTF00002";
                }
            }
            return jg;
        }

        #endregion

        /// <summary>
        /// Hovering swaps to a white background with black text, and MouseLeave restores the dark
        /// scheme.
        /// </summary>
        private void Button_Windows_MouseEnter(object sender, EventArgs e)
        {
            Button_Windows.BackColor = Color.White;
            Button_Windows.ForeColor = Color.Black;
        }

        private void Button_Windows_MouseLeave(object sender, EventArgs e)
        {
            // Leaving sets the same dark colour the designer gives Button_Office. After the first
            // hover, Button_Windows takes it too instead of its designer SystemColors.Control
            // background.
            Button_Windows.BackColor = Color.FromArgb(93, 99, 115);
            Button_Windows.ForeColor = Color.White;
        }

        private void Button_Office_MouseEnter(object sender, EventArgs e)
        {
            Button_Office.BackColor = Color.White;
            Button_Office.ForeColor = Color.Black;
        }

        private void Button_Office_MouseLeave(object sender, EventArgs e)
        {
            Button_Office.BackColor = Color.FromArgb(93, 99, 115);
            Button_Office.ForeColor = Color.White;
        }

        private void Button_Windows_Paint(object sender, PaintEventArgs e)
        {
            // Draws a one-pixel white border inside the button. DrawRectangle covers width+1 by
            // height+1 pixels, hence the -1.
            e.Graphics.DrawRectangle(Pens.White, 0, 0, this.Button_Windows.Width - 1, this.Button_Windows.Height - 1);
        }

        private void Button_Office_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(Pens.White, 0, 0, this.Button_Office.Width - 1, this.Button_Office.Height - 1);
        }

        private void txtUserName_Enter(object sender, EventArgs e)
        {
            // Entering clears the box only when it holds exactly the placeholder, ignoring
            // surrounding spaces; leaving restores the placeholder when the box is blank. The
            // click handlers treat text containing the placeholder as missing input.
            if (TextBox_UserName.Text.Trim() == "请输入学工号")
            {
                TextBox_UserName.Text = "";
            }
        }

        private void txtUserName_Leave(object sender, EventArgs e)
        {
            // A whitespace-only entry is replaced by the placeholder, so it counts as missing
            // input on the next click.
            if (TextBox_UserName.Text.Trim().Length == 0)
            {
                TextBox_UserName.Text = "请输入学工号";
            }
        }
        /// <summary>
        /// Same placeholder rule for the code box, with "请输入验证码" as its empty marker.
        /// </summary>
        private void txtBox_YZM_Enter(object sender, EventArgs e)
        {
            if (TextBox_YZM.Text.Trim() == "请输入验证码")
            {
                TextBox_YZM.Text = "";
            }
        }

        private void txtBox_YZM_Leave(object sender, EventArgs e)
        {
            if (TextBox_YZM.Text.Trim().Length == 0)
            {
                TextBox_YZM.Text = "请输入验证码";
            }
        }
    }
}
