/*
 * Reads the map text asset line by line and builds a dictionary of packs, each a dictionary of
 * maps keyed by id, plus the pack names in file order. A pack line starts a new pack. An ID header
 * line starts a new map with its height, width and star scores. The following lines fill that
 * map's rows until its height is reached. A map is stored when a surplus row, the next header, the
 * next pack line or the end of input arrives. Every line is first split into fields by a CSV
 * regex.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class SpectrumMapSimpleTextParser
{

    private ISpectrumMapDatabaseConstants _constants;

    public SpectrumMapSimpleTextParser(ISpectrumMapDatabaseConstants constants)
    {
        _constants = constants;
    }

    public MapIOData ReadMapTextData()
    {
        // Resources.Load returns null for a missing asset, and the cast then yields null, so the
        // next line fails with a NullReferenceException.
        TextAsset asset = Resources.Load(_constants.GetMapDatabaseAsset()) as TextAsset;
        StringReader reader = new StringReader(asset.text);

        Dictionary<string, Dictionary<int, SpectrumMap>> packDictionary = new Dictionary<string, Dictionary<int, SpectrumMap>>();
        Dictionary<int, SpectrumMap> mapDictionary = new Dictionary<int, SpectrumMap>();

        SpectrumMap currentMap = null;
        List<string> packList = new List<string>();
        int currentRow = 0;
        string packName = string.Empty;

        while (true)
        {
            String line = reader.ReadLine();
            if (line == null)
                break;

            // fields[0] is read next, so each line must yield at least one field; a blank line
            // yields none.
            String[] fields = SplitCsvLine(line);
            if (fields[0].Contains(_constants.GetMapPackIdentifier())) {
                // Flushes the map still being filled before the pack changes. A second map with
                // the same id in one pack makes Dictionary.Add throw.
                if(currentMap!=null)
                    mapDictionary.Add(currentMap.Id, currentMap);
                // A pack with no stored maps is left out of packDictionary, but its name is still
                // added to packList below. A repeated pack name with maps makes Add throw.
                if (mapDictionary.Count != 0) {
                    packDictionary.Add(packName, mapDictionary);
                }

                mapDictionary = new Dictionary<int, SpectrumMap>();
                currentMap = null;
                currentRow = 0;

                // Example: a first field of "/pEasy" has length 6, so the six characters minus two
                // leave "Easy" as the pack name.
                packName = fields[0].Substring(_constants.GetMapPackIdentifier().Length, fields[0].Length - _constants.GetMapPackIdentifier().Length);
                packList.Add(packName);
            }
            else if (fields[0].Equals(_constants.GetMapLevelIdentifier())) {
                string mapIDstring = string.Empty;
                string heightmarkerstring = string.Empty;
                string heightstring = string.Empty;
                string widthmarkerstring = string.Empty;
                string widthstring = string.Empty;
                string mark3starstring = string.Empty;
                string mark3starscore=string.Empty;
                string mark2starstring = string.Empty;
                string mark2starscore=string.Empty;
                try
                {
                    // A short header runs out of fields and throws IndexOutOfRangeException. The
                    // catch logs it, and the fields read so far keep their values. Example:
                    // "ID,5,HT,4" gives id 5 and height 4, leaves width empty, and both star
                    // scores stay -1.
                    mapIDstring = fields[1];
                    heightmarkerstring = fields[2];
                    if (!heightmarkerstring.Equals(_constants.GetMapHeightMarker()))
                        Debug.Log("Map Height marker is wrong or missing in pack [" + packName + "], ID:" + mapIDstring);
                    
                    heightstring = fields[3];
                    widthmarkerstring = fields[4];
                    widthstring = fields[5];
                    // A wrong height marker is only logged. A wrong width marker also clears the
                    // width, so the width falls back to the height below.
                    if (!widthmarkerstring.Equals(_constants.GetMapWidthMarker())) {
                        widthstring=string.Empty;
                        Debug.Log("Map width marker is wrong or missing in pack [" + packName + "], ID:" + mapIDstring);
                    }
                        
                    //else ignore
                    mark3starstring = fields[6];
                    mark3starscore = fields[7];
                    if (!mark3starstring.Equals(_constants.Get3StarMarker()))
                        Debug.Log("Map 3 star marker is wrong or missing in pack [" + packName + "], ID:" + mapIDstring);
                    //else ignore

                    mark2starstring = fields[8];
                    mark2starscore = fields[9];
                    if (!mark2starstring.Equals(_constants.Get2StarMarker()))
                        Debug.Log("Map 2 star marker is wrong or missing in pack [" + packName + "], ID:" + mapIDstring);
                    //else ignore
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                }

                // An id that is empty or not a number is set back to -1, so no map is made; for
                // the other fields -1 survives only when empty, as TryParse sets 0 when it fails.
                int id=-1;
                int height =-1;
                int width =-1;
                int star3score=-1;
                int star2score=-1;
                if (string.IsNullOrEmpty(mapIDstring) || !int.TryParse(mapIDstring, out id)){
                    Debug.Log("Map ID field has error in pack [" + packName + "]");
                    id=-1;
                }
                if (string.IsNullOrEmpty(heightstring) || !int.TryParse(heightstring, out height))
                    Debug.Log("Map height field has error in pack [" + packName + "]");
                if (string.IsNullOrEmpty(widthstring) || !int.TryParse(widthstring, out width)){
                    Debug.Log("Map width field has error in pack [" + packName + "]");
                    // The map is taken as square: for a height of 4 with no valid width, the width
                    // becomes 4.
                    width=height;
                }
                if (string.IsNullOrEmpty(mark3starscore) || !int.TryParse(mark3starscore, out star3score)){
                    Debug.Log("Map 3 star field has error in pack [" + packName + "]");
                }
                if (string.IsNullOrEmpty(mark2starscore) || !int.TryParse(mark2starscore, out star2score)){
                    Debug.Log("Map 2 star field has error in pack [" + packName + "]");
                }


                // The previous map is kept here when no separator line followed its rows.
                if (currentMap != null)
                    mapDictionary.Add(currentMap.Id, currentMap);
                currentMap = null;
                // A map is built only from a usable id, height and width. Otherwise currentMap
                // stays null, and the row lines that follow are skipped until the next header or
                // pack line.
                if (id >= 0 && height > 0 && width > 0)
                    currentMap = new SpectrumMap(id, height, width, star3score, star2score);
                currentRow = 0;
            }
            else if (currentMap != null) {
                // Rows fill indices 0 to Height-1 in order.
                if (currentRow < currentMap.Height) {
                    List<string> contents = new List<string>();

                    // Fields past Width are ignored. A row with fewer than Width fields throws
                    // IndexOutOfRangeException, which is not caught here.
                    for (int i = 0; i < currentMap.Width; ++i) {
                        contents.Add(fields[i]);
                    }
                    currentMap.AddRow(currentRow, contents.ToArray());
                    ++currentRow;
                }
                else {
                    // The first row line after Height rows is consumed without being read and
                    // closes the map. Example: height 3 fills rows 0 to 2, and the fourth line
                    // stores the map. A header or pack line in that place goes to the branches
                    // above instead.
                    mapDictionary.Add(currentMap.Id, currentMap);
                    currentMap = null;
                }
            }
        }

        // The end of input closes the last map and then the last pack, which is added only if it
        // holds maps.
        if (currentMap != null)
            mapDictionary.Add(currentMap.Id, currentMap);
        if (mapDictionary != null && mapDictionary.Count != 0)
            packDictionary.Add(packName, mapDictionary);


        return new MapIOData(packDictionary,packList);
    }


    /// <summary>
    /// Each regex match is one field: a single-quoted or double-quoted value with its quotes
    /// removed, or an unquoted run with its surrounding whitespace trimmed. Backslash escapes stay
    /// in the text as written. Example: `a, "b,c" ,d` gives ["a", "b,c", "d"], and "a,,b" gives
    /// ["a", "", "b"]. A blank or whitespace-only line gives an empty array.
    /// </summary>
    private string[] SplitCsvLine(string line) {
        string csvSplitRegex = @"
    # Match one value in valid CSV string.
    (?!\s*$)                                      # Don't match empty last value.
    \s*                                           # Strip whitespace before value.
    (?:                                           # Group for value alternatives.
      '(?<val>[^'\\]*(?:\\[\S\s][^'\\]*)*)'       # Either $1: Single quoted string,
    | ""(?<val>[^""\\]*(?:\\[\S\s][^""\\]*)*)""   # or $2: Double quoted string,
    | (?<val>[^,'""\s\\]*(?:\s+[^,'""\s\\]+)*)    # or $3: Non-comma, non-quote stuff.
    )                                             # End group of value alternatives.
    \s*                                           # Strip whitespace after value.
    (?:,|$)                                       # Field ends on comma or EOS.
    ";

        // With ExplicitCapture only the named group "val" captures, so it is group 1.
        string[] matches = (
                               from Match m in Regex.Matches(line, csvSplitRegex, RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace)
                               select m.Groups[1].Value
                           ).ToArray();

        return matches;
    }
}
