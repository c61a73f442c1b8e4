// Stand-in for TextMesh Pro's example scripts: src only imports its namespace, so the namespace is declared and holds nothing.
namespace TMPro.Examples
{
}
