// Stand-in for Cinemachine (camera rigs): src only imports its namespace, so the namespace is declared and holds nothing.
namespace Cinemachine
{
}
