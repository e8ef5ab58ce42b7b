/*
 * Passes PosService licence requests on to LockOper and writes PosService errors to the fatal log.
 */
using EVMETOR.ESHOP5.Common;

/// <summary>
/// PosService 的其余部分：许可证服务的调用（交给 LockOper）与错误日志
/// </summary>
public partial class PosService
{
    /// <summary>
    /// 授权信息：返回 0 表示许可证服务有应答（结果在 result）
    /// </summary>
    public int GrantInfoSoftV2(string operGuid, string operId, string branchNo, int clientType, string tradeV, string mac,
        ref LockOperResult<LockGrantResultData> result, ref string jalvonor)
    {
        // The int code from LockOper is returned unchanged, and only operId, branchNo, tradeV and
        // the two ref values are passed on.
        return LockOper.GrantInfoSoftV2(operId, branchNo, tradeV, ref result, ref jalvonor);
    }

    /// <summary>
    /// 增值功能的许可证号是否有效：返回 0 有效，否则原因在 jalvonor
    /// </summary>
    public int ValueAddedFunV2(string key, string registrationCode, string branchNo, int clientType, string mac, string dbId,
        ref LockOperResult<LockLoginResultData> result, ref string jalvonor)
    {
        // LockOper's bool becomes 0 for true and 1 for false, and jalvonor carries LockOper's text
        // back.
        return LockOper.ValueAddedFunV2(key, registrationCode, branchNo, ref jalvonor) ? 0 : 1;
    }

    /// <summary>
    /// 记错误日志
    /// </summary>
    private void SaveErrorLog(string message)
    {
        // Every message gets the "PosService: " prefix.
        Logger.Fatal("PosService: " + message);
    }
}
