// Stand-in for Facebook.MiniJSON: ConnectDialog.cs only imports the namespace and calls nothing in it.
namespace Facebook.MiniJSON
{
	// Present so that the namespace exists for the using directive.
	public static class Json { }
}
