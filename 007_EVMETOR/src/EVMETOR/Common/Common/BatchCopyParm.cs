/*
 * Holds two settable strings, a source branch and a target branch value, with no logic of its own.
 */
namespace EVMETOR.Common.Common
{
    public class BatchCopyParm
    {
        public string OldBranch { get; set; }

        public string ToBranchAry { get; set; }
    }
}
