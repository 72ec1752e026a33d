// Stand-in for Best HTTP's Socket.IO client: src only imports the namespace BestHTTP.SocketIO (no type or member of it is used), so the
// namespace just has to exist; this type is its only content.
namespace BestHTTP.SocketIO
{
	internal class Placeholder
	{
	}
}
