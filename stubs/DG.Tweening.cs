// Stand-in for the DG.Tweening tween library. The scripts only name its namespace in a using
// directive, and a namespace exists for another assembly only through a type.
namespace DG.Tweening
{
    public static class NamespaceMarker { }
}
