/*
 * Branch picker: the code-selection control, with its type fixed to branch.
 */
using EVMETOR.Common;

/// <summary>
/// 机构编码选择控件：编码选择控件（UCBaseCode）固定为机构类型
/// </summary>
public class Controls_UCBranchNo : Controls_UCBaseCode
{
    public Controls_UCBranchNo()
    {
        UCBaseType = UCType.Branch;
    }
}
