// Stands in for the YouTube plug-in's Google data query types (namespace GoogleDataQuery): a search
// result's video as YoutubeBrowser reads it (id, snippet.title, snippet.thumbnails.defaultThumbnail.url).
namespace GoogleDataQuery
{
	public class Video
	{
		public string id;
		public Snippet snippet = new Snippet();
	}

	public class Snippet
	{
		public string title;
		public Thumbnails thumbnails = new Thumbnails();
	}

	public class Thumbnails
	{
		public Thumbnail defaultThumbnail = new Thumbnail();
	}

	public class Thumbnail
	{
		public string url;
	}
}
