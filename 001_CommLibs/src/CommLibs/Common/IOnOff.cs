/*
 * Internal contract for a supported feature whose OnOff flips its current state.
 */
namespace CommLibs.Common
{
    internal interface IOnOff : ISupport
    {
        bool OnOff();
    }
}
