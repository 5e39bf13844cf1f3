/*
 * Loads a text resource into an integer table with one row per non-empty line and a fixed column
 * count. It also tests whether a texture matches a particular unnamed 8x8 set of import settings.
 */
using UnityEngine;
using System;

public class MyUtilities
{
    /// <summary>
    /// Keeps the last loaded filename for warning messages; it is shared static state that every
    /// ParseFile call overwrites.
    /// </summary>
    static string fname = string.Empty;

    public static int[,] ParseFile(string filename, int arrayLength)
    {
        fname = filename;
        TextAsset dataset = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        return ParseFileData(dataset.ToString(), arrayLength);
    }

    //Parses the file string into array integers
    static int[,] ParseFileData(string input, int arrayLength)
    {
        // Splitting on both '\r' and '\n' and dropping empties handles CRLF endings and skips
        // blank lines.
        string[] lines = input.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        int len = lines.Length;
        int[,] stats = new int[len, arrayLength];
        for (int y = 0; y < len; y++)
        {
            string line = lines[y];
            // Tabs, spaces and commas all separate cells, and runs of separators count as one.
            string[] words = line.Split(new char[] { '\t', ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != arrayLength)
            {
                Debug.LogWarning(fname + " : Invalid csv[" + (y + 1) + "] has = " + words.Length + " instead of " + arrayLength + " columns : " + line);
            }
            // Short rows leave their remaining cells at 0, extra cells are ignored, and
            // non-integer cells become -1, for example "4, x" with 3 columns gives 4, -1, 0 after
            // a warning.
            for (int x = 0; x < Mathf.Min(words.Length, arrayLength); x++)
            {
                int stat;
                if (int.TryParse(words[x], out stat))
                {
                    stats[y, x] = stat;
                }
                else
                {
                    stats[y, x] = -1;
                }
            }
        }
        return stats;
    }

    public static bool isErrorImage(Texture tex)
    {
        // The leading tex test uses Unity's object truthiness, so a null or destroyed texture
        // returns false.
        return tex && tex.name == string.Empty && tex.height == 8 && tex.width == 8 && tex.filterMode == FilterMode.Bilinear && tex.anisoLevel == 1 && tex.wrapMode == TextureWrapMode.Repeat && tex.mipMapBias == 0;
    }
}
