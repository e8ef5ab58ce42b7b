/*
 * Lets an admin set the database address, port and name for a client installer. It stores them as
 * system values and builds a self-extracting setup program with Ionic.Zip. btnSave_Click validates
 * the inputs, saves the three values and calls initSetting to fill the packaging fields from
 * ddlToolType. It then writes the XML config into the package folder, and createSetupExe bundles
 * that XML with the setup files before deleting it. The packaging fields are filled only when
 * "POS" is selected.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;

using Ionic.Zip;
using System.Net.Sockets;

public partial class ProCode_Adm_InitialSetting : BasePage
{
    /// <summary>
    /// Decoded once per page instance and read only by the InitDate fallback.
    /// </summary>
    private string _connectString = Encoding.ASCII.GetString(Convert.FromBase64String(ConfigurationManager.ConnectionStrings["issESHOP5"].ConnectionString));
    /// <summary>
    /// These packaging fields are shared by initSetting, WriteConfigXmlFile and createSetupExe;
    /// initSetting must run first.
    /// </summary>
    private string[] filesSetup;
    private string commandLine = string.Empty;
    private string fileFolder = string.Empty;
    private string comment = string.Empty;
    private string fsSetupFolderName = string.Empty;
    private string xmlName = string.Empty;
    private string selfExtractorName = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            InitDate();
        }
        RegisterJs("SetDivHegith(1, '', 'divQuery');$('#divTree').height(window.screen.availHeight-window.screenTop - 80);", this.Page);
    }

    /// <summary>
    /// Shows the stored values when an IP is saved. Otherwise it pre-fills the form from the page's
    /// own connection string.
    /// </summary>
    public void InitDate()
    {
        string strDBIP = GetValueByPramId("posdbipsetting");
        string strDBPort = GetValueByPramId("posdbportsetting");
        string strDBName = GetValueByPramId("posdbnamesetting");
        if (string.IsNullOrEmpty(strDBIP))
        {
            string[] strConnArr = _connectString.Split(';');
            foreach (string strTemp in strConnArr)
            {
                string[] value = strTemp.Split('=');
                // IndexOf > 0 matches keys such as "Data Source" or "Initial Catalog", where the
                // word is not at position 0.
                if (value[0].ToUpper().IndexOf("SOURCE") > 0)
                {
                    // With no comma in the source, the port defaults to SQL Server's 1433.
                    // "myhost,1450" gives IP "myhost" and port 1450.
                    if (value[1].IndexOf(",") < 1)
                    {
                        txtDBIP.Text = value[1].Trim();
                        txtDBPort.Text = "1433";
                    }
                    else
                    {
                        string[] txtvalue = value[1].Split(',');
                        txtDBIP.Text = txtvalue[0].Trim();
                        txtDBPort.Text = txtvalue[1].Trim();
                    }
                }
                if (value[0].ToUpper().IndexOf("CATALOG") > 0)
                {
                    txtDBName.Text = value[1].Trim();
                }
            }
        }
        else
        {
            txtDBIP.Text = strDBIP;
            txtDBPort.Text = strDBPort;
            txtDBName.Text = strDBName;
        }
    }

    private void initSetting()
    {
        if (ddlToolType.SelectedValue == "POS")
        {
            filesSetup = new string[] {  "POS.net.msi", "POSsetup.exe"};
            commandLine = @"""C:\Program Files\EVMETOR\POS.net\temp\POSSetup\POSsetup.exe""";
            fileFolder = Server.MapPath("~/POS/");
            comment = "POS.net 安装";
            fsSetupFolderName = "POSSetup";
            xmlName = "setup.xml";
            selfExtractorName = "POS.net setup.exe";
        }
    }

    /// <summary>
    /// Probes writability by creating, writing one byte to and deleting "test.xml". The path is
    /// concatenated, so it needs a trailing separator. A missing folder or any exception yields
    /// false.
    /// </summary>
    private bool CheckFolderWriteable(string path)
    {
        try
        {
            if (!Directory.Exists(path))
                return false;

            string exp = "test.xml";
            FileStream fs = File.Create(path + exp);
            using (fs)
            {
                fs.WriteByte(Convert.ToByte(true));
            }
            File.Delete(path + exp);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Writes a UTF-8 &lt;dataconfig&gt; document with serverIp, serverPort and dataBaseName. It
    /// returns true on completion; writer exceptions reach btnSave_Click's catch.
    /// </summary>
    private bool WriteConfigXmlFile(string path, string serverIp, string serverPort, string serverName)
    {
        string xmlPath = path + xmlName;
        using (XmlTextWriter xtw = new XmlTextWriter(xmlPath, Encoding.UTF8))
        {
            xtw.Formatting = Formatting.Indented;
            xtw.WriteStartDocument();
            xtw.WriteStartElement("dataconfig");
            xtw.WriteElementString("serverIp", serverIp);
            xtw.WriteElementString("serverPort", serverPort);
            xtw.WriteElementString("dataBaseName", serverName);
            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Flush();
        }
        return true;
    }

    /// <summary>
    /// Each file is placed under the fsSetupFolderName directory inside the archive. A missing
    /// setup file aborts the build with an exception naming it.
    /// </summary>
    private void createSetupExe(string path, string[] setupFileName)
    {
        string xmlPath = path + xmlName;
        string exeFolder = fsSetupFolderName;
        try
        {
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(xmlPath, exeFolder);
                for (int i = 0; i < setupFileName.Length; i++)
                {
                    if (File.Exists(path + setupFileName[i]))
                    {
                        zip.AddFile(path + setupFileName[i], exeFolder);
                    }
                    else
                    {
                        throw new Exception("打包的文件" + setupFileName[i] + "不存在!");
                    }
                }
                zip.Comment = comment;
                // Builds a quiet console extractor that overwrites existing files, keeps them
                // after extraction and then runs commandLine.
                SelfExtractorSaveOptions option = new SelfExtractorSaveOptions();
                option.Flavor = SelfExtractorFlavor.ConsoleApplication;
                option.RemoveUnpackedFilesAfterExecute = false;
                option.PostExtractCommandLine = commandLine;
                option.DefaultExtractDirectory = @"C:\Program Files\EVMETOR\POS.net\temp";
                option.Quiet = true;
                option.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
                zip.SaveSelfExtractor(path + selfExtractorName, option);
            }
            // Reached only after a successful save, so a failed build leaves the XML on disk.
            File.Delete(xmlPath);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public void btnSave_Click(object sender, EventArgs e)
    {
        if (txtDBIP.Text.Trim() == "")
        {
            Alert("数据库IP不能为空！", this.Page);
            return;
        }
        if (txtDBPort.Text.Trim() == "")
        {
            Alert("数据库端口号不能为空!", this.Page);
            return;
        }
        if (txtDBName.Text.Trim() == "")
        {
            Alert("数据库名称不能为空！", this.Page);
            return;
        }
        try
        {
                    SetValueByPramId("posdbipsetting", txtDBIP.Text.Trim());
                    SetValueByPramId("posdbportsetting", txtDBPort.Text.Trim());
                    SetValueByPramId("posdbnamesetting", txtDBName.Text.Trim());
                    // Must precede the two calls below, which read the fields it sets.
                    initSetting();
                    WriteConfigXmlFile(fileFolder, txtDBIP.Text.Trim(), txtDBPort.Text.Trim(), txtDBName.Text.Trim());
                    createSetupExe(fileFolder, filesSetup);
                    Alert("保存成功！", this.Page);            
        }
        catch (Exception ex)
        {
            // Apostrophes are removed from the exception message before it is passed to Alert.
            Alert("生成安装包失败：" + ex.Message.Replace("'", ""), this.Page);
            return;
        }
    }

    public void btnUpdate_Click(object sender, EventArgs e)
    {

    }

    public void btnDefault_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// 根据参数ID获取参数信息
    /// </summary>
    /// <param name="pramId"></param>
    /// <returns></returns>
    private string GetValueByPramId(string pramId)
    {
        // The returned value is trimmed, so whitespace-only settings count as empty in InitDate.
        return EVMETOR.ISHOP4.BLL.CommonBLL.GetSystemValue(pramId).Trim();
    }

    /// <summary>
    /// 设置参数值
    /// </summary>
    /// <param name="pramId"></param>
    /// <returns></returns>
    private bool SetValueByPramId(string key, string value)
    {
        return EVMETOR.ISHOP4.BLL.CommonBLL.SetSystemValue(key, value);
    }




}
