/*
 * Names .NET Framework releases from 2.0 to 4 Full; the members take implicit values 0 to 9 in
 * listed order.
 */
using System.Windows;
using System.Windows.Interop;

namespace CommImportLibrary.DotNetCrash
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
        Framework4Full,
    }
}
