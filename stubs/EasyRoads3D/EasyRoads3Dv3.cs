// Stand-in for EasyRoads3D (road builder): src only imports its namespace, so the namespace is declared and holds nothing.
namespace EasyRoads3Dv3
{
}
