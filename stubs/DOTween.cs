// Stand-in for DOTween: the lobby imports DG.Tweening and calls nothing in it.
namespace DG.Tweening
{
    public static class DOTween { }
}
