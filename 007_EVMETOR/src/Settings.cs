/*
 * Builds application-relative paths. Path gives the virtual root with no trailing slash for
 * building URLs. LogoImgPath picks a logo file for a named page and puts it in a folder chosen by
 * the TradeVersions system value, which it reads from the registry and stores when no value is set
 * yet.
 */
using System;
using System.Web;
using Microsoft.Win32;

/// <summary>
/// Settings 的摘要说明
/// </summary>
public class Settings
{
    public static string Path
    {
        get
        {
            // For example, '/ESHOP5.Web' stays as it is, while a root application '/' becomes '',
            // so Path + '/Login.aspx' gives '/Login.aspx'.
            string path = HttpRuntime.AppDomainAppVirtualPath;
            //remove / 
            return path.TrimEnd(new char[]{ '/' });
        }
    }

    public static string LogoImgPath(string pageName)
    {
        string LogoImg = "";
        String topPath="";
        
        // Unknown page names leave LogoImg empty, so the result is just the folder, e.g. 'Images'
        // after the final trim.
        switch(pageName){
            case "Login_left":
                LogoImg = "Lgn_Picture1.jpg";
                break;
            case "Login_right":
                LogoImg = "Lgn_Logo.png";
                break;
            case "MainIndex":
                topPath = "../";
                LogoImg = "main_title_logo.png";
                break;
            default:
                break;
        }

        String imgPath = topPath + "Images/";


        String tradeVersion = PubClass.GetSystemValue("TradeVersions").Trim();

        // With no stored value, SisseShop4TradeVersions from the machine environment registry key
        // is used ('1' if it is missing or cannot be read) and then saved. If saving fails, the
        // value stays empty and the plain Images folder is used.
        if (string.IsNullOrEmpty(tradeVersion))
        {
                String tradeVersions = "1";

                try
                {
                    RegistryKey rkey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\ControlSet001\Control\Session Manager\Environment");
                    tradeVersions = rkey.GetValue("SisseShop4TradeVersions", "1").ToString();
                    rkey.Close();
                }
                catch (Exception){}

                bool b = PubClass.SetSystemValue("TradeVersions", tradeVersions);
                if (b)
                { tradeVersion = tradeVersions; }
        }
            if (!string.IsNullOrEmpty(tradeVersion))
            {
                // For example, MainIndex with version 3 gives
                // '../Images/HZYP/main_title_logo.png'; versions other than 2 to 5 use Images
                // directly.
                switch (tradeVersion.Trim())
                {
                    case "2":
                        imgPath += "MYYP/" + LogoImg;
                        break;
                    case "3":
                        imgPath += "HZYP/" + LogoImg;
                        break;
                    case "4":
                        imgPath += "XXSP/" + LogoImg;
                        break;
                    case "5":
                        imgPath += "SGSS/" + LogoImg;
                        break;
                    default:
                        imgPath += LogoImg;
                        break;
                }
            }
            else
            {
                imgPath += LogoImg;
            }
            return imgPath.TrimEnd(new char[] { '/' });
    }
}
