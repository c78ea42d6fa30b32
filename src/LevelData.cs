/*
 * Holds one level layout read from an XML text resource: the key, row and col attributes of the
 * data root, plus a comma-separated colour list stored row by row in colorArray. While the map is
 * built, GetItemColor turns each cell into a COLOR_ID, picking one digit at random when a cell
 * holds several. It records each new colour so LoadOver can publish them as ballColorArray.
 * LoadBegin must be called before GetItemColor.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

public class LevelData
{   
    // 读取的行数
    public int row { get; private set; } = -1;

    // 读取的列数
    public int col { get; private set; } = -1;

    public string key { get; private set; }

    // 颜色数组
    public int[,] colorArray { get; private set; }

    // 颜色球数组
    public COLOR_ID[] ballColorArray { get; private set; }

    private List<COLOR_ID> tempColorArray;

    //读取xml
    public void Load(string filepath)
    {
        // The path is a Resources path without extension, and the asset must have non-empty text.
        string content = (Resources.Load(filepath) as TextAsset).text;
        if (string.IsNullOrEmpty(content))
        {
            throw new Exception("xml err");
        }
        XmlDocument doc = new XmlDocument();
        // A null XmlResolver stops the parser from resolving external resources such as DTDs.
        doc.XmlResolver = null;
        doc.LoadXml(content);
        ParseXml(doc);
    }

    private void ParseXml(XmlDocument doc)
    {
        // Parse errors are only logged, so a failed parse can leave the fields partly set.
        try
        {
            XmlNode root = doc.SelectSingleNode("data");
            key = root.Attributes["key"].Value;
            row = int.Parse(root.Attributes["row"].Value);
            col = int.Parse(root.Attributes["col"].Value);

            XmlNode node = root.SelectSingleNode("cylinders");
            string colors = node.Attributes["colors"].Value;

            colorArray = new int[row, col];

            string[] colorValues = Regex.Split(colors, ",", RegexOptions.IgnoreCase);

            for (int j = 0; j < row * col; ++j)
            {
                int color = int.Parse(colorValues[j]);
                // Fills the array row by row: with col 8, j = 10 maps to [1, 2].
                colorArray[j / col, j % col] = color;                
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public COLOR_ID GetItemColor(int row, int col)
    {
        int color = colorArray[row, col];
        string colorStr = color.ToString();
        int length = colorStr.Length;
        // A multi-digit value such as 352 yields 3, 5 or 2 with equal chance, and the draw is
        // repeated on every call.
        if(length > 1)
        {
            int index = UnityEngine.Random.Range(0, length);
            char[] colorChar = colorStr.ToCharArray();
            char c = colorChar[index];
            color = int.Parse(c.ToString());
        }
        COLOR_ID colorID = (COLOR_ID)color;
        // Colours are recorded in the order they are first met.
        if (!tempColorArray.Contains(colorID))
        {
            tempColorArray.Add(colorID);
        }
        return colorID;
    }

    public void LoadBegin()
    {
        tempColorArray = new List<COLOR_ID>();
        ballColorArray = null;
    }

    public void LoadOver()
    {
        // Copies the collected list into a fixed array, keeping the first-seen order.
        ballColorArray = new COLOR_ID[tempColorArray.Count];
        for(int i=0; i<ballColorArray.Length; ++i)
        {
            ballColorArray[i] = tempColorArray[i];
        }
    }
}
