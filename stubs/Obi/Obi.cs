// Stand-in for Obi (rope and cloth physics): src only imports its namespace, so the namespace is declared and holds nothing.
namespace Obi
{
}
