// Stand-in for Control Freak 2 (touch controls): src only imports its namespace, so the namespace is declared and holds nothing.
namespace ControlFreak2
{
}
