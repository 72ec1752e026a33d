// Stand-in for SimpleJSON: src only imports the namespace SimpleJSON (no type or member of it is used), so the
// namespace just has to exist; this type is its only content.
namespace SimpleJSON
{
	internal class Placeholder
	{
	}
}
