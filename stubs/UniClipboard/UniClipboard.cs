// Stand-in for the UniClipboard plugin: a clipboard kept in memory.
public class UniClipboard
{
	static string s_Text = string.Empty;

	public static void SetText(string str)
	{
		s_Text = str ?? string.Empty;
	}

	public static string GetText() => s_Text;
}
