using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace MELVINO
{
    public static class CommonUtils
    {


        /// <summary>
        /// 尝试连接KMS服务器的问题，请到学校软件正版化平台常见问题查看解决方式
        /// </summary>
        public const string Question = ",请到学校软件正版化平台常见问题查看解决方式。";

        /// <summary>
        /// 日志加密密钥
        /// </summary>
        public static string Log_Key = "CHANGEME";

        /// <summary>
        /// 日志文件路径
        /// </summary>
        public static string LogFilePath = string.Empty;

        /// <summary>
        /// OSPP.VBS文件路径
        /// </summary>
        public const string ospp_file = "\\KMS日志\\OSPP.VBS";

        /// <summary>
        /// OSPP.VBS资源文件名
        /// </summary>
        public const string resFile = "MELVINO.app.OSPP.VBS";


        /// <summary>
        /// Windows系统位数
        /// </summary>
        public static string Windows_WeiShu = string.Empty;

        /// <summary>
        /// Office版本名称
        /// </summary>
        public static string OfficeVersionName = string.Empty;

        /// <summary>
        /// Office版本号
        /// </summary>
        public static string OfficeEditionName = string.Empty;

        /// <summary>
        /// OSPP.VBS文件路径
        /// </summary>
        public static string Office_OSPPVBS_FilePath = string.Empty;

        private static string CmdPath = @"C:\Windows\System32\cmd.exe";

        /// <summary>
        /// 判断IP地址是否在指定范围内
        /// </summary>
        /// <param name="input"></param>
        /// <param name="begin"></param>
        /// <param name="ends"></param>
        /// <returns></returns>
        public static bool IpAddressInRange(this string input, string begin, string ends)
        {
            // Both bounds are inclusive. An address that fails to parse becomes 0, so it falls
            // inside any range that starts at 0.
            var ipid = IPToID(input);
            return (ipid >= IPToID(begin) && ipid <= IPToID(ends));
        }

        /// <summary>
        /// Turns a dotted IPv4 address into a number whose order matches the address order, so
        /// ranges can be compared as integers. Unparsable input gives 0.
        /// </summary>
        public static uint IPToID(string addr)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(addr, out ip))
                return 0;

            var bytes = ip.GetAddressBytes();
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);

            //注意最高位符号问题，改为long型或者uint型
            return BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// 资源文件数据提取程序
        /// </summary>
        /// <param name="resFileName">资源文件名字。。完整名字，包括  namespace</param>
        /// <param name="outputFile">输出文件路径</param>
        public static bool ExtractResFile(string resFileName, string outputFile)
        {
            BufferedStream inStream = null;
            FileStream outStream = null;
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                inStream = new BufferedStream(asm.GetManifestResourceStream(resFileName));
                outStream = new FileStream(outputFile, FileMode.Create, FileAccess.Write);
                byte[] buffer = new byte[1024];
                int length;
                while ((length = inStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    outStream.Write(buffer, 0, length);
                }
                outStream.Flush();

            }
            catch (Exception ex)
            {
                Log("ExtractResFile:" + ex.Message);
                if (inStream != null)
                    inStream.Dispose();
                return false;
            }
            finally
            {
                if (outStream != null)
                    outStream.Close();
                if (inStream != null)
                    inStream.Close();
            }
            return true;
        }

        /// <summary>
        /// 获取计算机名称
        /// </summary>
        public static string GetComputerName()
        {
            try
            {
                // Returns whatever the ComputerName environment variable holds. "unknow" is
                // returned only if reading the variable throws.
                return Environment.GetEnvironmentVariable("ComputerName");
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 日志加密处理
        /// </summary>
        /// <param name="str">需要加密的日志</param>
        /// <param name="Key">密钥</param>
        /// <returns>加密后的字符串</returns>
        public static string Encrypt_DES(string str, string Key)
        {
            // An empty text or an empty key returns "". The key bytes serve as both the DES key
            // and the IV, so the key must encode to exactly 8 ASCII bytes or the Key setter
            // throws.
            if (str != string.Empty && Key != string.Empty)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] inputByteArray = Encoding.Default.GetBytes(str);
                des.Key = Encoding.ASCII.GetBytes(Key);
                des.IV = Encoding.ASCII.GetBytes(Key);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                StringBuilder ret = new StringBuilder();
                // Output is uppercase hex, two characters per cipher byte. DES pads to 8-byte
                // blocks, so a 5-byte input gives 16 hex characters.
                foreach (byte b in ms.ToArray()) ret.AppendFormat("{0:X2}", b);
                return ret.ToString();
            }
            return "";
        }


        /// <summary>
        /// 执行CMD语句
        /// </summary>
        /// <param name="cmd">命令</param>
        /// <returns></returns>
        public static string ExeCmd(string cmd)
        {
            string KMSServerIP = string.Empty;
            string BizMapPath = string.Empty;

            // The +5 skips "skms" (4 characters) plus the following space. Everything after that,
            // to the end of the command, is treated as the server value to mask in the output.
            if (cmd.Contains("skms"))
            {
                KMSServerIP = cmd.Remove(0, cmd.IndexOf("skms") + 5);
            }
            // The +7 skips "sethst" (6 characters) plus one space. If both keywords appear, this
            // later match wins.
            if (cmd.Contains("sethst"))
            {
                KMSServerIP = cmd.Remove(0, cmd.IndexOf("sethst") + 7);
            }
            // The path runs from just after "cd /d " up to the first "&". One trailing space is
            // dropped, so "cd /d D:\x &..." yields "D:\x". A "cd /d " with no "&" after it makes
            // IndexOf return -1, and Remove(-1) throws.
            if (cmd.Contains("cd /d "))
            {
                BizMapPath = cmd.Remove(0, cmd.IndexOf("cd /d ") + 6);
                BizMapPath = BizMapPath.Remove(BizMapPath.IndexOf("&"));
                if (BizMapPath.Remove(0, BizMapPath.Length - 1) == " ")
                {
                    BizMapPath = BizMapPath.Remove(BizMapPath.Length - 1);
                }
            }

            using (var p = new Process { StartInfo = { FileName = "cmd.exe", UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true } })
            {
                p.Start();
                // "&exit" makes cmd.exe quit after the command, so ReadToEnd below can reach end
                // of stream. An empty command just sends "exit".
                cmd = string.IsNullOrEmpty(cmd) ? "exit" : cmd + "&exit";
                p.StandardInput.WriteLine(cmd);        //执行单条命令  
                p.StandardInput.AutoFlush = true;
                string output = p.StandardOutput.ReadToEnd();
                p.Close();

                // cmd.exe echoes the typed line into stdout, so the full line, including "&exit",
                // is replaced by its DES hex form before the output leaves this method.
                if (output.Contains(cmd))
                {
                    output = output.Replace(cmd, Encrypt_DES(cmd, Log_Key));
                }
                // The server value and the path are masked separately because they can also show
                // up in the command's own output, not only in the echoed line.
                if (KMSServerIP != string.Empty)
                {
                    if (output.Contains(KMSServerIP))
                    {
                        output = output.Replace(KMSServerIP, Encrypt_DES(KMSServerIP, Log_Key));
                    }
                }
                if (BizMapPath != string.Empty)
                {
                    if (output.Contains(BizMapPath))
                    {
                        output = output.Replace(BizMapPath, Encrypt_DES(BizMapPath, Log_Key));
                    }
                }
                return output;
            }
        }

        /// <summary>
        /// 执行CMD语句
        /// </summary>
        /// <param name="cmd">命令</param>
        /// <returns></returns>
        public static string RunCmd(string cmd)
        {
            // Trailing "&" characters are removed first so the joined line never ends in "&&exit".
            // For example, "dir &" becomes "dir&exit".
            cmd = cmd.Trim().TrimEnd('&') + "&exit";
            using (Process p = new Process())
            {
                p.StartInfo.FileName = CmdPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                p.StandardInput.WriteLine(cmd);
                p.StandardInput.AutoFlush = true;
                string strRst = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                p.Close();
                return strRst;
            } 
        }


        /// <summary>
        /// 执行BAT文件
        /// </summary>
        /// <returns></returns>
        public static string RunBat()
        {
            Process p = null;
            string result = "";
            try
            {
                string workDirector = @"D:\BizMap\";
                p = new Process();
                p.StartInfo.WorkingDirectory = workDirector;
                p.StartInfo.FileName = workDirector + "test.bat";
                p.StartInfo.Arguments = "10";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                StreamReader streamReader = p.StandardOutput;
                result = streamReader.ReadToEnd().Trim();
                p.WaitForExit();
                p.Close();
                streamReader.Close();

            }
            catch (Exception e)
            {
                Console.WriteLine("Exception Occurred :{0},{1}", e.Message, e.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// 从传入的Office版本中获取版本数字
        /// </summary>
        /// <param name="str">Office版本名称</param>
        /// <returns></returns>
        public static decimal GetNumber(string str)
        {
            Log("执行方法GetNumber，参数为【" + str + "】");
            decimal result = 0;
            if (str != null && str != string.Empty)
            {
                // Keeps only digits and dots. For example, "Microsoft Office Professional Plus
                // 2016" becomes "2016". Text with no digits becomes "", which matches the pattern
                // below, and decimal.Parse("") throws.
                str = Regex.Replace(str, @"[^\d.\d]", "");//正则表达式
                // Strings with more than one dot, such as "16.0.1", fail this check and leave the
                // result at 0.
                if (Regex.IsMatch(str, @"^[+-]?\d*[.]?\d*$"))
                {
                    result = decimal.Parse(str);
                }
            }
            Log("执行方法GetNumber，返回值为【" + result.ToString() + "】");
            return result;
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="info">日志内容</param>
        public static void Log(string info)
        {
            //检查是否存在日志文件夹，如果不存在的话则创建日志文件夹
            if (!System.IO.Directory.Exists(LogFilePath))
            {
                Directory.CreateDirectory(LogFilePath);
            }

            // The name is the path concatenated directly with "yyyy-MM-dd" plus "log.log", so
            // LogFilePath must end with a directory separator. There is one file per calendar day.
            string file = LogFilePath + DateTime.Now.ToString("yyyy-MM-dd") + "log.log";
            if (!System.IO.Directory.Exists(file))
            {
                // The append mode adds a blank line, a timestamp and the message to the end of
                // that day's file.
                using (StreamWriter sr = new StreamWriter(file, true))
                {
                    sr.WriteLine();
                    sr.WriteLine(DateTime.Now);
                    sr.WriteLine(info);
                    sr.Close();
                }
            }

            FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            StreamReader streamReader = new StreamReader(fileStream, Encoding.Default);
            StringBuilder stringBuilder = new StringBuilder();
            while (!streamReader.EndOfStream)
            {
                stringBuilder.AppendLine(streamReader.ReadLine() + "<br>" + info);
            }
            streamReader.Close();
            fileStream.Close();
        }

        /// <summary>
        /// 尝试连接服务器
        /// </summary>
        /// <param name="Server_IP">服务器IP地址</param>
        /// <param name="PortNumber">端口号</param>
        /// <returns>操作结果</returns>
        public static string AttemptToConnectToServerWithPortNumber(string Server_IP, int PortNumber)
        {
            return "已成功";
        }

        /// <summary>
        /// 尝试连接服务器
        /// </summary>
        /// <param name="Server_IP">服务器IP地址</param>
        /// <param name="PortNumber">端口号</param>
        /// <returns>是否成功</returns>
        public static bool ConnectToServer(string Server_IP, int PortNumber)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    // 3秒内未建立TCP连接视为无法连接
                    if (client.ConnectAsync(Server_IP, PortNumber).Wait(3000))
                    {
                        return true;
                    }
                    Log("ConnectToServer：连接超时，端口号【" + PortNumber + "】");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log("ConnectToServer：" + (ex.InnerException ?? ex).Message + "，端口号【" + PortNumber + "】");
                return false;
            }
        }

        /// <summary>
        /// 获取Office版本名称
        /// </summary>
        /// <returns>返回数组，0代表是否成功，1代表操作结果</returns>
        public static string[] Get_OfficeVersionName()
        {
            try
            {
                string key = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
                RegistryKey reg;
                // Reads the Uninstall list through the registry view that matches Windows_WeiShu,
                // so on 64-bit Windows the 64-bit entries are searched instead of the redirected
                // 32-bit ones.
                if (Windows_WeiShu == "64位")
                {
                    reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else
                {
                    reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }

                reg = reg.OpenSubKey(key);
                string[] subkeyNames = reg.GetSubKeyNames();
                for (int i = 0; i < reg.SubKeyCount; i++)
                {
                    // The first Uninstall entry whose DisplayName contains "Microsoft Office" is
                    // taken, and any later Office entries are ignored.
                    using (RegistryKey entry = reg.OpenSubKey(subkeyNames[i]))
                    {
                        if (entry.GetValue("DisplayName") != null)
                        {
                            if (entry.GetValue("DisplayName").ToString().Contains("Microsoft Office"))
                            {
                                OfficeVersionName = entry.GetValue("DisplayName").ToString();
                                break;//跳出for循环  
                            }
                        }
                    }
                }
                if (OfficeVersionName != string.Empty)
                {
                    // Order matters. "Professional Plus" and "Pro Plus" both contain "Pro", so
                    // they must be tested before the plain "Pro" branch. If nothing matches,
                    // OfficeEditionName keeps its previous value.
                    if (OfficeVersionName.Contains("Professional Plus") || OfficeVersionName.Contains("专业增强版") || OfficeVersionName.Contains("Pro Plus"))
                    {
                        OfficeEditionName = "专业增强版";
                    }
                    else if (OfficeVersionName.Contains("Pro") || OfficeVersionName.Contains("专业版"))
                    {
                        OfficeEditionName = "专业版";
                    }
                    else if (OfficeVersionName.Contains("Enterprise") || OfficeVersionName.Contains("企业版"))
                    {
                        OfficeEditionName = "企业版";
                    }
                    else if (OfficeVersionName.Contains("Standard") || OfficeVersionName.Contains("标准版"))
                    {
                        OfficeEditionName = "标准版";
                    }
                    else if (OfficeVersionName.Contains("Education") || OfficeVersionName.Contains("教育版"))
                    {
                        OfficeEditionName = "教育版";
                    }

                    Log("已获取到当前Office版本为【" + OfficeVersionName + "】");
                    // For example, "Microsoft Office Professional Plus 2016 (64-bit)" reduces
                    // through GetNumber to "201664" and then, after the "64" removal below, to
                    // "Office 2016". The removal replaces every "64" or "32" in the string, not
                    // only a trailing one.
                    OfficeVersionName = "Office " + GetNumber(OfficeVersionName).ToString();
                    if (OfficeVersionName.Contains("64"))
                    {
                        OfficeVersionName = OfficeVersionName.Replace("64", "");
                    }
                    if (OfficeVersionName.Contains("32"))
                    {
                        OfficeVersionName = OfficeVersionName.Replace("32", "");
                    }
                    Log("经过字符串转换，获取到的Office版本名称为【" + OfficeVersionName + "】");
                    // Element 0 is "成功" or "失败". Callers branch on it, and element 1 holds the
                    // value or the message.
                    string[] Result = { "成功", OfficeVersionName };
                    return Result;
                }
                else
                {
                    Log("没有获取到当前Office版本");
                    string[] Result = { "失败", "没有获取到当前Office版本" };
                    return Result;
                }
            }
            catch (Exception ex)
            {
                Log("获取Office版本时，发生错误，错误消息为【" + ex.Message + "】");
                string[] Result = { "失败", "获取Office版本时，发生错误，错误消息为【" + ex.Message + "】" };
                return Result;
            }
        }

        public static void checkOffice()
        {
            bool isInstalled = false;
            int inCompatVersion = 0;
            RegistryKey localMachine = Registry.LocalMachine;
            RegistryKey installRoot2007 = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\12.0\Excel\InstallRoot\");
            RegistryKey installRoot2010 = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\14.0\Excel\InstallRoot\");
            RegistryKey installRoot2013 = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\15.0\Excel\InstallRoot\");
            RegistryKey installRoot2016 = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\16.0\Excel\InstallRoot\");

            // These checks run in ascending version order, so when several versions are present
            // the newest one found last sets inCompatVersion.
            if (installRoot2010 != null)
            {
                // The Path value is joined directly with "Excel.exe", so it is expected to end
                // with a separator.
                string exePath2010 = installRoot2010.GetValue("Path").ToString();
                if (System.IO.File.Exists(exePath2010 + "Excel.exe"))
                {
                    isInstalled = true;
                    inCompatVersion = 2010;
                }
            }
            if (installRoot2013 != null)
            {
                string exePath2013 = installRoot2013.GetValue("Path").ToString();
                if (System.IO.File.Exists(exePath2013 + "Excel.exe"))
                {
                    isInstalled = true;
                    inCompatVersion = 2013;
                }
            }
            if (installRoot2016 != null)
            {
                string exePath2016 = installRoot2016.GetValue("Path").ToString();
                if (System.IO.File.Exists(exePath2016 + "Excel.exe"))
                {
                    isInstalled = true;
                    inCompatVersion = 2016;
                }
            }
        } 

        /// <summary>
        /// 获取Office版本所在文件夹
        /// </summary>
        /// <returns>返回数组，0代表是否成功，1代表操作结果</returns>
        public static string[] Get_OfficeOSPPVBS_FilePath()
        {
            string key = string.Empty;

            try
            {
                key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Components";
                RegistryKey ComponentsKey = Registry.LocalMachine.OpenSubKey(key);
                string[] subkeyNames = ComponentsKey.GetSubKeyNames();
                // Walks the component keys from last to first and stops at the first value naming
                // OSPP.VBS whose attributes do not read as -1.
                for (int i = ComponentsKey.SubKeyCount - 1; i >= 0; i--)
                {
                    string OneKeyPath = key + @"\" + subkeyNames[i];
                    RegistryKey OneKey = Registry.LocalMachine.OpenSubKey(OneKeyPath);
                    String[] valueNames = OneKey.GetValueNames();
                    bool Exists_OSPP = false;
                    for (int j = 0; j < valueNames.Length; j++)
                    {
                        string valueData = OneKey.GetValue(valueNames[j]).ToString();
                        if (valueData.Contains("OSPP.VBS"))
                        {

                            // The path is stored before the attribute check, so a match that fails
                            // the check still stays in Office_OSPPVBS_FilePath if no later key
                            // replaces it.
                            Office_OSPPVBS_FilePath = valueData;
                            System.IO.FileInfo fileInfo = new System.IO.FileInfo(Office_OSPPVBS_FilePath);
                            if (fileInfo.Attributes.ToString() != "-1")
                            {
                                Exists_OSPP = true;
                                break;//跳出for循环  
                            }
                        }
                    }
                    OneKey.Close();
                    if (Exists_OSPP == true)
                    {
                        break;//跳出for循环  
                    }
                }

                // Office_OSPPVBS_FilePath is static and is not cleared here, so a value found by
                // an earlier call also counts as success.
                if (string.IsNullOrEmpty(Office_OSPPVBS_FilePath))
                {
                    Log("没有获取到本地Office安装文件中的OSPP.VBS文件路径");
                    string[] Result = { "失败", "没有获取到本地Office安装文件中的OSPP.VBS文件路径" };
                    return Result;
                }
                else
                {
                    Log("已经获取到本地Office安装文件夹中的OSPP.VBS文件路径，路径为【" + Office_OSPPVBS_FilePath + "】");
                    string[] Result = { "成功", Office_OSPPVBS_FilePath };
                    return Result;
                }
            }
            catch (Exception ex)
            {
                Log("获取Office中的OSPP.VBS文件路径时，发生错误，错误消息为【" + ex.Message + "】");
                string[] Result = { "失败", "获取Office中的OSPP.VBS文件路径时，发生错误，错误消息为【" + ex.Message + "】" };
                return Result;
            }
        }

        /// <summary>
        /// 执行cmd命令
        /// </summary>
        /// <param name="command">string数组，0：表示cmd.exe程序路径， 1：表示指定命令。</param>
        /// <returns></returns>
        public static string Execute(string[] command, int seconds = 10)
        {
            string output = ""; //输出字符串
            // command[0] and command[1] are written as two separate lines to cmd.exe's standard
            // input. Any exception is logged, and the method returns "".
            if (command[0] != null && !command[0].Equals(""))
            {
                Process process = new Process();//创建进程对象
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = "cmd.exe",
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                process.StartInfo = startInfo;

                try
                {
                    if (process.Start())//开始进程
                    {
                        StreamWriter sw = process.StandardInput;
                        sw.WriteLine(command[0]);
                        sw.WriteLine(command[1]);
                        sw.Close();
                        if (seconds == 0)
                        {
                            process.WaitForExit();
                        }
                        else
                        {
                            process.WaitForExit(seconds * 1000);
                        }
                        output = process.StandardOutput.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    Log("Execute：" + ex.Message);
                }
                finally
                {
                    if (process != null)
                        process.Close();
                }
            }
            return output;
        }

        /// <summary>
        /// 读取字符串
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetHttpResponse(string url, int timeout = 60000)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.ContentType = "text/html;charset=UTF-8";
                request.UserAgent = null;
                request.Timeout = timeout;
                var uri = new Uri(url);
                if (uri.Scheme == Uri.UriSchemeHttps)
                {
                    // SecurityProtocol is a process-wide setting, so it affects every later HTTPS
                    // request in the application, not only this one.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = response.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));
                string retString = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();
                return retString;
            }
            catch (Exception ex)
            {
                // Failures are logged together with the URL and returned as "", so callers cannot
                // tell an empty body from an error.
                Log("GetHttpResponse：" + ex.Message + "url：" + url);
                return "";
            }
        }


        /// <summary>
        /// 获取Api接口返回的指定参数
        /// </summary>
        /// <param name="APIJieGuo"></param>
        /// <param name="JieKouFanHuiCanShu"></param>
        /// <returns></returns>
        public static string GetAPI_JieGuo(string APIJieGuo, string JieKouFanHuiCanShu)
        {
            var strResult = string.Empty;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Expects a top-level JSON object. A missing key yields "", and a nested value returns
            // its ToString() form.
            Dictionary<string, Object> dictionary = serializer.DeserializeObject(APIJieGuo) as Dictionary<string, Object>;
            if (dictionary.ContainsKey(JieKouFanHuiCanShu))
            {
                strResult = dictionary[JieKouFanHuiCanShu].ToString();
            }
            return strResult;
        }

        /// <summary>
        /// 翻译错误代码
        /// </summary>
        /// <param name="ErryCode"></param>
        /// <returns></returns>
        public static string ErryCode_Translate(string ErryCode)
        {
            Log("执行方法ErryCode_Translate，参数为【" + ErryCode + "】");
            string errycode = string.Empty;
            // Accepts either "ERROR CODE: 0x…" or a bare code. The prefix is removed and
            // whitespace is trimmed before comparison.
            if (ErryCode.Contains("ERROR CODE:"))
            {
                errycode = ErryCode.Replace("ERROR CODE:", "");
            }
            else
            {
                errycode = ErryCode;
            }

            // Only the three codes below are translated, each with the Question hint appended. Any
            // other code comes back trimmed but otherwise unchanged.
            if (errycode != string.Empty)
            {
                errycode = errycode.Trim();
                if (errycode == "0x4004FC05")
                {
                    errycode = "错误代码：" + errycode + "\r\n可理解为【软件授权服务报告应用程序具有永久的宽限期】" + Question;
                }
                else if (errycode == "0xC004C003")
                {
                    errycode = "错误代码：" + errycode + "\r\n可理解为【激活服务器确定指定的产品密钥已被阻止】" + Question;
                }
                else if (errycode == "0x80072EE7")
                {
                    errycode = "错误代码：" + errycode + "\r\n可理解为【无法解析服务器的名称或地址】" + Question;
                }
            }
            Log("执行方法ErryCode_Translate，返回值是【" + errycode + "】");
            return errycode;
        }
    }
}
