/*
 * Contract to read a volume into a ref float and to set one, each reporting success.
 */
namespace CommLibs.Common
{
    public interface IVolume
    {
        bool GetCurrentVolume(ref float value);
        bool SetVolume(float value);
    }
}
