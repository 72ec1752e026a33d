// Stand-in for Spine (spine-unity): src only imports the namespace Spine.Unity (no type or member of it is used), so the
// namespace just has to exist; this type is its only content.
namespace Spine.Unity
{
	internal class Placeholder
	{
	}
}
