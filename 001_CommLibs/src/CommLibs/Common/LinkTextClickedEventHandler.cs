/*
 * Parameterless delegate for handlers that react when link text is clicked.
 */
namespace CommLibs.Common
{
    public delegate void LinkTextClickedEventHandler();
}
