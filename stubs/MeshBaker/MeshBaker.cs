// Stand-in for Mesh Baker (mesh combining): src only imports its namespace, so the namespace is declared and holds nothing.
namespace MeshBaker
{
}
