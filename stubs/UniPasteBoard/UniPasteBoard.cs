// Stand-in for the UniPasteBoard plugin: a process-wide clipboard string.
public class UniPasteBoard
{
	static string clipboard = "";
	public static void SetClipBoardString(string text) { clipboard = text ?? ""; }
}
