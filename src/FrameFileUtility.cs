using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;

public static class FrameFileUtility
{
	/// <summary>
	/// Frame files get zero-padded names, for example frame 42 with ".png" becomes "000042.png".
	/// </summary>
	public const int DigitsCount = 6;

	public static string FrameIndexToFilename(int frameIndex, string extension)
	{
		return frameIndex.ToString("D" + DigitsCount) + extension;
	}

	public static string[] GetImageFileLocations(string directory, string extension)
	{
		var filenames = Directory.GetFiles(directory);
		return GetImageFileLocations(filenames, extension);
	}

	public static string[] GetImageFileLocations(string[] filenames, string extension)
	{
		// With 6 digits and ".png" the pattern is "(?i)^\d{6}\.png$"; the doubled braces put
		// literal braces into the output.
		var pattern = string.Format(@"(?i)^\d{{{0}}}{1}$", DigitsCount, Regex.Escape(extension));
		var regex = new Regex(pattern);
		return filenames.Where(filename => regex.IsMatch(Path.GetFileName(filename))).ToArray();
	}
}
