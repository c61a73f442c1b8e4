// Stand-in for Final IK (RootMotion): src only imports its namespace, so the namespace is declared and holds nothing.
namespace RootMotion.FinalIK
{
}
