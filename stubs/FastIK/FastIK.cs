// Stand-in for Fast IK (DitzelGames): src only imports its namespace, so the namespace is declared and holds nothing.
namespace DitzelGames.FastIK
{
}
