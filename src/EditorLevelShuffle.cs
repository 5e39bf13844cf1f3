/*
 * Editor-time tool that shuffles level data inside fixed-size batches of level numbers. Start
 * walks the level range in batches. For each batch, FixIt builds a random one-to-one map between
 * the eligible levels. It then gives each level's CSV config row and level data file the content
 * of its mapped partner, renumbering the row so it keeps its own level id. Dragon double boss
 * levels and non-positive levels stay in place, and with isDryRun set the tool only logs and
 * writes no file.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections.Generic;
using Welrinor;

public class EditorLevelShuffle : MonoBehaviour {
    /// <summary>
    /// The static defaults lack the project data path; Awake replaces all three before Start uses
    /// them. LEVEL_FILE_PRE is a format string that takes the level number.
    /// </summary>
    private static string FOLDER = "/Bubble Shooter Original/Resources/MapData/";
    private static string CONFIG_FILE = FOLDER + "GameLevelsConfig.csv";
    private static string LEVEL_FILE_PRE = FOLDER + "Levels/config_level_data_{0}.txt";
    public bool isDryRun = true;

    private int minLevel =     2201;
    private int maxLevel =     2400;
    private int batchSize = 25;

    void Awake() {
        FOLDER = Application.dataPath + "/Bubble Shooter Original/Resources/MapData/";
        CONFIG_FILE = FOLDER + "GameLevelsConfig.csv";
        LEVEL_FILE_PRE = FOLDER + "Levels/config_level_data_{0}.txt";
    }

    void Start () { 
        // The step moves i to one past the batch end. With 2201..2400 and batch size 25 the
        // batches are [2201,2225], [2226,2250], up to [2376,2400], eight in all.
        for(int i = minLevel; i <= maxLevel; i = Mathf.Min(maxLevel, i + batchSize - 1) + 1) {
            int start = i;
            int end   = Mathf.Min(maxLevel, i + batchSize - 1);
            // A one-level batch (start == end) has no partner to swap with and is skipped.
            if(start < end) FixIt(start, end);
        }
        
        Debug.LogWarning("---- Done -----");
    }

    /// <summary>
    /// Reads the level number from the first comma-separated field of a row; a row that doesn't
    /// parse is logged and mapped to 0, which later checks treat as no level.
    /// </summary>
    private int GetLevel(string line) {
        try {
            int num = int.Parse(line.Split(",".ToCharArray())[0]);
            return num;
        }
        catch (Exception) {
            Debug.LogWarning("Cannot find level: " + line);
            return 0;
        }
    }

    void FixIt(int start, int end) {
        List<int> origSeq = new List<int>();
        for(int i = start; i <= end; i++) {
            if(i <= 0 || GlobalData.IsDragonDoubleBossLevel(i)) continue;
            origSeq.Add(i);
        }

        var shuffledList = new List<int>(origSeq);
        shuffledList.Shuffle();
        
        Debug.LogWarning($"Shuffling [{start} , {end}]  = {origSeq.ToWelrinorString()}");
        
        Dictionary<int, int> levelShuffleMap = new Dictionary<int, int>();
        // Pairs each original level with the entry at the same index in the shuffled copy. For
        // example, [5,6,7] shuffled to [7,5,6] gives 5→7, 6→5 and 7→6, so each level is a source
        // once and a target once.
        for(int i = 0; i < origSeq.Count; i++) levelShuffleMap[origSeq  [i]] = shuffledList  [i];
        Debug.LogWarning(levelShuffleMap.ToWelrinorString());

        var allLines = File.ReadAllLines( CONFIG_FILE);
        
        var epicConfigLineMap = new Dictionary<int, string>();
        // Row 0 is the header and is skipped. A later row with the same level number overwrites an
        // earlier one, and all unparsable rows land on key 0.
        for(int i = 1; i < allLines.Length; i++) {
            epicConfigLineMap[GetLevel(allLines[i])] = allLines[i];
        }

        var epicJsonMap = new Dictionary<int, string>();
        // All level files in the batch are read before any is written, so a file overwritten
        // earlier in the loop still supplies its old content when it is another level's source.
        for(int i = start; i <= end; i++) {
            epicJsonMap.Add(i, System.IO.File.ReadAllText(string.Format(LEVEL_FILE_PRE, i)));
        }
        
        // Rows are edited in a copy, so epicConfigLineMap, built from the untouched rows, keeps
        // every level's original content.
        string[] transformVal = allLines.Clone() as string[];
        for(int i = 1; i < transformVal.Length; i++) {

            int level = GetLevel(transformVal[i]);
            if(level <= 0 || level < start || end < level || GlobalData.IsDragonDoubleBossLevel(level)) continue;
            
            Debug.Log(" ["+ level+ "] Processing level: " + transformVal[i]);

            // These checks only log; a missing key still makes the dictionary lookup below throw.
            if(!levelShuffleMap.ContainsKey(level))
            {
                Debug.LogError("Cannot find level in levelShuffleMap: " + level);
            }
            int shuffledLevel = levelShuffleMap[level];
            if(shuffledLevel == level) continue;
            
            Debug.Log($"Replacing Level [{level}] with [{shuffledLevel}]");

            if(!epicConfigLineMap.ContainsKey(shuffledLevel))
            {
                Debug.LogError("Cannot find level in existing config: " + shuffledLevel);
            }

            transformVal[i] = epicConfigLineMap[shuffledLevel];
            
            if(!transformVal[i].StartsWith(shuffledLevel.ToString()))
            {
                Debug.LogError("Newline = " + transformVal[i] + " must start with : " + shuffledLevel);
            }
            
            // Swaps the leading number for this row's own level. For example, if 2205 maps to
            // 2210, row "2210,..." becomes "2205,...", so the row keeps its place and id but takes
            // the other level's settings.
            transformVal[i] = level + transformVal[i].Substring(shuffledLevel.ToString().Length);
            
            // The file for this level id receives the mapped level's data as it was read before
            // the loop.
            if(!isDryRun)
                System.IO.File.WriteAllText(string.Format(LEVEL_FILE_PRE, level), epicJsonMap[shuffledLevel]);
        }
        
        // The whole config is written once after the loop, with the header and out-of-batch rows
        // unchanged.
        if(!isDryRun)
            System.IO.File.WriteAllLines(CONFIG_FILE, transformVal);
    }
}
