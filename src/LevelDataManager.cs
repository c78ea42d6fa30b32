/*
 * Loads the level list from XmlConfig/level_config at initialization. Each child of all_levels
 * gives a layout key, a step budget and an interstitial flag, which are stored in levelConfig in
 * document order. Each distinct layout key is loaded once into levelDatas. Lookups by level index
 * clamp to the last entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using XX;

public struct LevelConfig
{
    public string configName;
    public int steps;
    public bool isShowAds;

    public void SetValue(string cfgName, int step, int interstisial)
    {
        configName = cfgName;
        steps = step;
        // The flag is true only when the attribute equals Common.INTEGER_ONE.
        isShowAds = interstisial.Equals(Common.INTEGER_ONE);
    }
}

public class LevelDataManager : ManagerBase<LevelDataManager>
{
    private Dictionary<string, LevelData> levelDatas = new Dictionary<string, LevelData>();

    private List<LevelConfig> levelConfig = new List<LevelConfig>();

    private LevelDataManager()
    {
    }

    public override void Initizlize()
    {
        base.Initizlize();
        Load();
    }

    public override void Dispose()
    {
        base.Dispose();
        // Clears both the layouts and the config list.
        levelDatas.Clear();
        levelConfig.Clear();
    }

    public LevelData GetLevelData(int level)
    {
        level = CheckVaild(level);
        // The entry is found by position in the config list, then its key selects the shared
        // LevelData.
        string cfgName = levelConfig[level].configName;
        return levelDatas[cfgName];
    }

    public int GetLevelStep(int level)
    {
        level = CheckVaild(level);
        return levelConfig[level].steps;
    }

    public bool GetLevelIsShowAds(int level)
    {
        level = CheckVaild(level);
        return levelConfig[level].isShowAds;
    }

    private void Load()
    {
        string content = (Resources.Load("XmlConfig/level_config") as TextAsset).text;
        if (string.IsNullOrEmpty(content))
        {
            throw new Exception("xml err");
        }
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(content);
        ParseXml(doc);
    }

    private void ParseXml(XmlDocument doc)
    {
        levelConfig.Clear();
        XmlNode root = doc.SelectSingleNode("all_levels");
        foreach(XmlNode child in root.ChildNodes)
        {            
            int lv = int.Parse(child.Attributes["LV"].Value);
            // Prefixed with "XmlConfig/", so the same string serves as both the Resources path and
            // the dictionary key.
            string key = "XmlConfig/"+child.Attributes["key"].Value;
            int steps = int.Parse(child.Attributes["step"].Value);
            int isShowAds = int.Parse(child.Attributes["interstitial"].Value);

            LevelConfig config = new LevelConfig();
            config.SetValue(key, steps, isShowAds);
            levelConfig.Add(config);
            // Levels that share a key share one LevelData instance, loaded only the first time the
            // key is seen.
            if (!levelDatas.ContainsKey(key))
            {
                LevelData data = new LevelData();
                data.Load(key);
                levelDatas[key] = data;
            }            
        }
    }

    private int CheckVaild(int level)
    {        
        // Caps the index at the last entry: with 30 entries, 45 becomes 29 and 12 stays 12.
        level = level >= levelConfig.Count - 1 ? levelConfig.Count - 1 : level;
        return level;
    }
}
