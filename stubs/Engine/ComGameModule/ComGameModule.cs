// Stand-in for Com.Game.Module: src only imports the namespace Com.Game.Module (no type or member of it is used), so the
// namespace just has to exist; this type is its only content.
namespace Com.Game.Module
{
	internal class Placeholder
	{
	}
}
