// Stand-in for Melsarel.SimpleUdp: src only imports the namespace Melsarel.SimpleUdp (no type or member of it is used), so the
// namespace just has to exist; this type is its only content.
namespace Melsarel.SimpleUdp
{
	internal class Placeholder
	{
	}
}
