/*
 * Loads three semicolon-separated text resources in Awake and answers how much a kami with a given
 * hair, eyes and mouth likes an item. PersonalityLikings maps each feature column to an index and
 * each item category to a row of integer likings. ItemCategories maps items to categories, and
 * UseBoostPersonality maps features to a boosted category, with all keys lowercased. The static
 * methods reach the scene instance through FindObjectOfType, and the lists they return are the
 * live lists, which are filled only once Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Linq;

public class GameData : MonoBehaviour {

    // Regexps needed for parsing the liking table
    private Regex firstRowHairRegexp = new Regex("^(HAIR_.+)$");
    private Regex firstRowEyesRegexp = new Regex("^(EYES_.+)$");
    private Regex firstRowMouthRegexp = new Regex("^(MOUTH_.+)$");

    // Key is item name, value is index to categories
    private Dictionary<string, int> hairToLikingsIndex = new Dictionary<string, int>();
    private Dictionary<string, int> eyesToLikingsIndex = new Dictionary<string, int>();
    private Dictionary<string, int> mouthToLikingsIndex = new Dictionary<string, int>();

    // key is category's name, value is array of likings, indexed by above likingsIndexes
    private Dictionary<string, int[]> categoryToLikings = new Dictionary<string, int[]>();

    // Key is itemName, val is its category
    private Dictionary<string, string> itemToCategory = new Dictionary<string, string>();

    // Key is personality's feature, value is ItemCategory for which the Player gets an bonus from said pers.
    private Dictionary<string, string> personalityToCategoryBoost = new Dictionary<string, string>();

    private List<string> hairList = new List<string>();
    private List<string> eyesList = new List<string>();
    private List<string> mouthList = new List<string>();
    private List<string> itemList = new List<string>();

    void Awake() {
        // Populate Dictionairies
        // Load likings into data structures
        TextAsset likings = Resources.Load("PersonalityLikings") as TextAsset;
        // TrimEnd before the split drops a trailing newline, so no empty last row is parsed; each
        // line is trimmed again to strip a carriage return.
        string[] lines = likings.text.TrimEnd().Split('\n');

        // First row contains names of different hairstyles, eyes and mouths
        string[] firstLine = lines[0].TrimEnd().Substring(1).Split(';');

        for (int i = 0; i < firstLine.Length; i++)
        {
            // This only works because we have only 3 cases
            Match match = firstRowHairRegexp.Match(firstLine[i]);
            // Each header cell must match one of the three prefixes; any other cell, including an
            // empty one, throws and stops loading. The whole cell is captured, so a cell "HAIR_X"
            // becomes the key "hair_x".
            if (match.Success)
            {
                hairToLikingsIndex[match.Groups[1].Value.ToLower()] = i;
            } else
            {
                match = firstRowEyesRegexp.Match(firstLine[i]);
                if (match.Success) {
                    eyesToLikingsIndex[match.Groups[1].Value.ToLower()] = i;
                } else
                {
                    match = firstRowMouthRegexp.Match(firstLine[i]);
                    if (match.Success)
                    {
                        mouthToLikingsIndex[match.Groups[1].Value.ToLower()] = i;
                    } else
                    {
                        throw new Exception(String.Format("Game data's first row item '{0}' is not hair, eyes or mouth.", firstLine[i]));
                    }
                }
            }
        }

        // Fill up likings table
        foreach(string line in lines.Skip(1)) {
            string[] splitIn2 = line.TrimEnd().Split(';');
            string category = splitIn2[0].ToLower();
            // A row with fewer numbers than header cells gives a shorter array, and int.Parse
            // throws on any non-integer field.
            int[] likes = new int[splitIn2.Length - 1];
            for (int i = 1; i < splitIn2.Length; i++)
            {
                likes[i - 1] = int.Parse(splitIn2[i]);
            }
            categoryToLikings[category] = likes;
        }

        // Fill up item-category table
        likings = Resources.Load("ItemCategories") as TextAsset;
        lines = likings.text.TrimEnd().Split('\n');
        foreach(String line in lines) {
            String[] splitIn2 = line.TrimEnd().Split(';');
            String item = splitIn2[0].ToLower();
            String likingsCategory = splitIn2[1].ToLower();
            itemToCategory[item] = likingsCategory;
            itemList.Add(item);
        }

        // Fill up UseBoostPersonality table
        likings = Resources.Load("UseBoostPersonality") as TextAsset;
        lines = likings.text.TrimEnd().Split('\n');
        foreach(string line in lines) {
            string[] splitIn2 = line.TrimEnd().Split(';');
            string boostType = splitIn2[0].ToLower();
            // A line with no second field maps the feature to String.Empty.
            string boostValue = splitIn2.Length <= 1 ? String.Empty : splitIn2[1].ToLower();
            personalityToCategoryBoost[boostType] = boostValue;
        }

        hairList.AddRange(hairToLikingsIndex.Keys);
        eyesList.AddRange(eyesToLikingsIndex.Keys);
        mouthList.AddRange(mouthToLikingsIndex.Keys);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    private static GameData GetInstance() {
        return FindObjectOfType<GameData>();
    }

    public static List<string> getHairs() {
        return GameData.GetInstance().hairList;
    }

    public static List<string> getEyes()
    {
        return GameData.GetInstance().eyesList;
    }

    public static List<string> getMouths()
    {
        return GameData.GetInstance().mouthList;
    }

    public static List<string> getItems()
    {
        return GameData.GetInstance().itemList;
    }

    /// <summary>
    /// Looks up the item's category row and averages the likings at the three feature columns,
    /// rounded to an int. Likings 4, 2 and -1 give 5/3, which rounds to 2; likings -1, -1 and 0
    /// give -0.67, which rounds to -1. A name missing from any table throws KeyNotFoundException.
    /// </summary>
    public static int HowMuchGodLikesItem(string hairName, string eyesName, string mouthName, string item)
    {
        
        GameData instance = GameData.GetInstance();
        string itemCategory = instance.itemToCategory[item.ToLower()];
        
        int[] likings = instance.categoryToLikings[itemCategory];
        int hairLikeness = likings[instance.hairToLikingsIndex[hairName.ToLower()]];
        int eyesLikeness = likings[instance.eyesToLikingsIndex[eyesName.ToLower()]];
        int mouthLikeness = likings[instance.mouthToLikingsIndex[mouthName.ToLower()]];

        float moodChange = (float)(hairLikeness + eyesLikeness + mouthLikeness) / 3;
        return (int)Mathf.Round(moodChange);
    }

    /// <summary>
    /// Returns 2 when any of the three features names the used item's category as its boost, and 1
    /// otherwise. The feature names are not lowercased here, so they must already match the keys,
    /// as the names from getHairs, getEyes and getMouths do.
    /// </summary>
    public static int GetMoodBoost(string hairName, string eyesName, string mouthName, string item) {
        GameData instance = GameData.GetInstance();
        string itemCategory = instance.itemToCategory[item.ToLower()];
        
        if (instance.personalityToCategoryBoost[hairName] == itemCategory) {
            return 2;
        }
        if (instance.personalityToCategoryBoost[eyesName] == itemCategory) {
            return 2;
        }
        if (instance.personalityToCategoryBoost[mouthName] == itemCategory) {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// Appends ", " after every number, including the last: {1, 2} gives "1, 2, ".
    /// </summary>
    private static String debug_IntArrToString(int[] arr) {
        return string.Join(String.Empty, new List<int>(arr).ConvertAll(i => i.ToString() + ", ").ToArray());
    }

    private static String debug_StrArrToString(string[] arr) {
        return string.Join(", ", arr);
    }
}
