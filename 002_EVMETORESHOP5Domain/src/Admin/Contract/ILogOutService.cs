namespace EVMETOR.ESHOP5.Domain.Admin.Contract
{
    public interface ILogOutService
    {
        /// <summary>
        /// Records the operator's last activity time.
        /// </summary>
        void RecordLastTime(string operId);
        /// <summary>
        /// jalvonor is filled in when the lock logout does not succeed.
        /// </summary>
        bool LockLogOut(string operGuid, string serverIP, string branchNo, string operId, ref string jalvonor,string oneKey="");
    }
}
