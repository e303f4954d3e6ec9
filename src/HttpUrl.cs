/*
 * Holds two public, reassignable static URL strings: an XML download address and an application
 * address.
 */
namespace TaldeLio
{
	class HttpUrl
	{
		public static string DownloadUrl = "http://downloads.example/blog/file/taldelio/taldelio.xml";
        public static string ApplicationUrl = "http://blog.example";
	}
}
