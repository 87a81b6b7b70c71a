/// <summary>
/// One item of the latest news.
/// </summary>
public class NewsItem
{
	public string title;
	public string description;
	public string imageURL;
	public string clickURL;
}
