// Stand-in for MiniJSON (outside SDK, a JSON helper): the notification script imports the namespace and
// calls nothing in it, so it only holds the namespace.
namespace MiniJSON
{
	internal static class Json
	{
	}
}
