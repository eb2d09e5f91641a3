/*
 * Internal contract for a supported feature that starts an external program.
 */
namespace CommLibs.Common
{
    internal interface ILaunch : ISupport
    {
        bool Launch();
    }
}
