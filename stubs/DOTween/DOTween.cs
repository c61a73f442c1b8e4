// Stand-in for DOTween (tweening): src only imports its namespace, so the namespace is declared and holds nothing.
namespace DG.Tweening
{
}
