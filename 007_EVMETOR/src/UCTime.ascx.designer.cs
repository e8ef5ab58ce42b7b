public partial class Controls_UCTime
{
    protected global::System.Web.UI.HtmlControls.HtmlInputText txtBeginTime;

    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdEnd;

    protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndTime;
}
