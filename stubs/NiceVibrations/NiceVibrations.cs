// Stand-in for Nice Vibrations (haptics): src only imports its namespace, so the namespace is declared and holds nothing.
namespace MoreMountains.NiceVibrations
{
}
