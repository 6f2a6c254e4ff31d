// Stand-in for the JsonFx.Json plug-in: ShopList.cs only imports the namespace and calls nothing in it.
namespace JsonFx.Json
{
	// Present so that the namespace exists for the using directive.
	public static class JsonReader { }
}
