// Stand-in for Spine (spine-csharp): src only imports the namespace Spine (no type or member of it is used), so the
// namespace just has to exist; this type is its only content.
namespace Spine
{
	internal class Placeholder
	{
	}
}
