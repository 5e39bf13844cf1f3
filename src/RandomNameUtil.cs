/*
 * Builds a random name from a random adjective plus a random noun, re-reading the JSON resource on
 * every call. It pads the name with a number when the pair is shorter than eight characters.
 */
using Welrinor;
using Welrinor.Dalmelix.API;
using UnityEngine;

public static class RandomNameUtil
{
	public static string GetRandomName()
	{

        var data = Resources.Load<TextAsset>("PlayerNamingOptions");
        string content = data.ToString();
        var options = Welrinor.WelrinorJsonConvert.Deserialize<PlayerNamingOptions>(content, null);

        var adjective = options.Adjectives[Random.Range(0, options.Adjectives.Count)];
        var noun = options.Nouns[Random.Range(0, options.Nouns.Count)];
        int remainingSpace = 8 - (adjective.Length + noun.Length);
        if (remainingSpace > 0)
        {
            // The integer Range excludes its maximum. For "Red" + "Fox", remainingSpace is 2 and
            // the appendix is 0 to 18, giving "RedFox0" to "RedFox18".
            var appendix = Random.Range(0, (remainingSpace * 10) - 1);
            return adjective + noun + appendix; 
        }
        else
        {
            return adjective + noun;
           
        }
	}
}
