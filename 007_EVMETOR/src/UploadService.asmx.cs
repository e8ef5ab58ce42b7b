/*
 * A SOAP web service whose methods each create a new UploadBll, pass it the received data and
 * return its result. Most methods pass only the first table of the DataSet. Exceptions are thrown
 * again to the caller, and ASP.NET returns them as SOAP faults; the UploadBll reference is cleared
 * in each finally block.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data;
using EVMETOR.ISHOP4.WEBSERVICE;


[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class UploadService : System.Web.Services.WebService
{
    public UploadService() {
    }

    [WebMethod]
    public bool UploadSaleData2(DataSet dataset, CredentialSoapHeader credential)
    {
        UploadBll bll = new UploadBll();
        try
        {
            // Only Tables[0] is passed, so any other tables are ignored, and a DataSet with no
            // tables fails at this index.
            return bll.UploadSaleData2(dataset.Tables[0]);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public bool UploadSaleData(DataSet dataset, CredentialSoapHeader credential)
    {
        UploadBll bll = new UploadBll();
        try
        {            
            // The whole DataSet is passed here, and it is disposed in the finally block whether
            // the call succeeds or throws.
            return bll.UploadSaleData(dataset);
        }
        catch (Exception ex)
        {           
            throw ex;
        }
        finally
        {
            bll = null;
            if (dataset != null)
            {
                dataset.Dispose();
            }
        }
    }

    [WebMethod]
    public bool UploadOperatorLog(DataSet dataset, CredentialSoapHeader credential)
    {
        UploadBll bll = new UploadBll();
        try
        {
            return bll.UploadOperatorLog(dataset.Tables[0]);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public bool UploadPosAccount(DataSet dataset, CredentialSoapHeader credential)
    {
        UploadBll bll = new UploadBll();
        try
        {
            return bll.UploadPosAccount(dataset.Tables[0]);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }


    [WebMethod]
    public bool UpdateLotteryLoss(DataTable data, CredentialSoapHeader credential)
    {
        UploadBll bll = new UploadBll();
        try
        {
            // This method takes a DataTable directly rather than a DataSet.
            return bll.UpdateLotteryLoss(data);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }

    [WebMethod]
    public string GetSystemValue(string sys_var_id, CredentialSoapHeader credential)
    {
        UploadBll bll = new UploadBll();
        try
        {
            // Returns the value that UploadBll gives for the system variable id supplied by the
            // caller.
            return bll.GetSystemValue(sys_var_id);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            bll = null;
        }
    }
}
