// Stand-in for the DR asset: src only imports its namespace, so the namespace is declared and holds nothing.
namespace DR
{
}
