// Stand-in for UnityEngine's Caching: the asset-bundle cache size setting (kept; nothing is cached).
namespace UnityEngine
{
    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
    }
}
