/*
 * Contract for an audio tab that is set up by a single Initialize call.
 */
namespace CommLibs.Common
{
    public interface IAudioTab
    {
        void Initialize();
    }
}
