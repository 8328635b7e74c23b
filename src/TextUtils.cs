using System.Collections.Generic;
using System.Text;

/// <summary>
/// Breaks text into lines of at most a given number of characters for TextMesh and GUI labels.
/// </summary>
public static class TextUtils
{
	/// <summary>
	/// Inserts "\n" between words so that no line is longer than width characters, e.g.
	/// ("Reset Tutor &amp; Pet", 10) gives "Reset\nTutor &amp;\nPet". Line breaks already in the text
	/// are kept, runs of spaces become one, and a word longer than width is cut every width
	/// characters. A width of 0 or less, or null text, returns the text unchanged.
	/// </summary>
	public static string WordWrap(string text, int width)
	{
		if (string.IsNullOrEmpty(text) || width <= 0)
		{
			return text;
		}

		List<string> lines = new List<string>();
		foreach (string paragraph in text.Replace("\r", string.Empty).Split('\n'))
		{
			StringBuilder line = new StringBuilder();
			foreach (string word in paragraph.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				string rest = word;
				if (line.Length > 0 && line.Length + 1 + rest.Length <= width)
				{
					line.Append(' ').Append(rest);
					continue;
				}
				if (line.Length > 0)
				{
					lines.Add(line.ToString());
					line.Length = 0;
				}
				while (rest.Length > width)
				{
					lines.Add(rest.Substring(0, width));
					rest = rest.Substring(width);
				}
				line.Append(rest);
			}
			lines.Add(line.ToString());
		}
		return string.Join("\n", lines.ToArray());
	}

	/// <summary>
	/// The number of lines WordWrap(text, width) gives; 1 for empty or null text.
	/// </summary>
	public static int GetNumOfWordWrapLine(string text, int width)
	{
		string wrapped = WordWrap(text, width);
		if (string.IsNullOrEmpty(wrapped))
		{
			return 1;
		}
		return wrapped.Split('\n').Length;
	}
}
