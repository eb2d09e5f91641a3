/*
 * Base contract reporting whether a feature is available on this machine.
 */
namespace CommLibs.Common
{
    public interface ISupport
    {
        bool IsSupport();
    }
}
