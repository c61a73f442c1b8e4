// Stand-in for PuppetMaster (RootMotion.Dynamics): src only imports its namespace, so the namespace is declared and holds nothing.
namespace RootMotion.Dynamics
{
}
