// Stands in for the iPhone_Utils namespace of the iOS utility plugin. The game only imports it
// (ShareDialogBtn: using iPhone_Utils;) and calls nothing in it. A namespace with no types is not
// seen from another assembly, so it holds one empty marker type that nothing uses.
namespace iPhone_Utils
{
    public static class NamespaceMarker
    {
    }
}
