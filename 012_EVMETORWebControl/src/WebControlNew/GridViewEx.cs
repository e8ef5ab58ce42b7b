/*
 * Swaps in this namespace's cell event arguments. CreateCellEventArgs hands the base grid a
 * WebControlNew.GridViewCellEventArgs. OnCellEdit raises the hiding CellEdit event with the
 * arguments cast back to that type, without calling the base.
 */
using System;

namespace EVMETOR.WebControlNew
{
    /// <summary>
    /// 新版列表控件：同 EVMETOR.WebControl.GridViewEx，单元格修改事件的参数为本命名空间的 GridViewCellEventArgs，
    /// 可用带选择按钮的可编辑列 EditClickCellField
    /// </summary>
    public class GridViewEx : EVMETOR.WebControl.GridViewEx
    {
        /// <summary>
        /// 可编辑单元格的值被修改后触发（值已写入 DtSource；处理方法置 Cancel 则恢复原值）
        /// </summary>
        public new event EventHandler<GridViewCellEventArgs> CellEdit;

        protected override EVMETOR.WebControl.GridViewCellEventArgs CreateCellEventArgs()
        {
            return new GridViewCellEventArgs();
        }

        protected override void OnCellEdit(EVMETOR.WebControl.GridViewCellEventArgs e)
        {
            if (CellEdit != null)
            {
                CellEdit(this, (GridViewCellEventArgs)e);
            }
        }
    }
}
