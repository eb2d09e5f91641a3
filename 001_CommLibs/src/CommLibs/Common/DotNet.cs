/*
 * Names .NET Framework releases in declaration order, so the values 0 to 9 rise from 2.0 to 4
 * Full.
 */
namespace CommLibs.Common
{
    public enum DotNet
    {
        Framework2,
        Framework2SP1,
        Framework2SP2,
        Framework3,
        Framework3SP1,
        Framework3SP2,
        Framework35,
        Framework35SP1,
        Framework4Client,
        Framework4Full
    }
}
