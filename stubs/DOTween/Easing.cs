// Stand-in for DOTween's DG.Tweening.Core.Easing namespace: imported by the tutorial, nothing in it is
// used, so it holds only the name of its ease manager.
namespace DG.Tweening.Core.Easing
{
    public static class EaseManager { }
}
