// Stand-in for Steamworks.NET: src only imports its namespace, so the namespace is declared and holds nothing.
namespace Steamworks
{
}
