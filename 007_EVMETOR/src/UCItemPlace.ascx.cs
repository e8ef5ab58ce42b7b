/*
 * Item-place picker: the code-selection control, with its type set to ItemPlace.
 */
using EVMETOR.Common;

/// <summary>
/// 货位编码选择控件：编码选择控件（UCBaseCode）固定为货位类型
/// </summary>
public class Controls_UCItemPlace : Controls_UCBaseCode
{
    public Controls_UCItemPlace()
    {
        UCBaseType = UCType.ItemPlace;
    }
}
