public partial class Controls_UCPictureUpload
{
    protected global::System.Web.UI.WebControls.Image img_UpPic;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDetail;

    protected global::System.Web.UI.WebControls.Image img_UpPic1;

    protected global::System.Web.UI.WebControls.FileUpload fud_UpPic;

    protected global::System.Web.UI.WebControls.Button btnUpPic;

    protected global::System.Web.UI.WebControls.Button btnDelPic;
}
