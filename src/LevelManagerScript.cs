/*
 * Reads the levels CSV from Resources and turns each data row into a LevelLogic entry in the
 * static levels list. The header row and the final split segment are skipped. Fields are read by
 * fixed column position.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManagerScript : MonoBehaviour {

    private string levelData;
    private TextAsset levelCSV;
    public GameObject BarMgr;

    /// <summary>
    /// Static, so other scripts can read the parsed rows through the class without holding a
    /// reference.
    /// </summary>
    public static List<LevelLogic> levels = new List<LevelLogic>();

    private void Awake() {
        levelCSV = (TextAsset)Resources.Load("levels", typeof(TextAsset));
    }

    // Use this for initialization
    void Start() {
        levelData = levelCSV.text;

        // Splitting on the newline character leaves an empty last element when the file ends with
        // a newline; the loop below skips it by stopping at Length - 1.
        string[] levelDataLines = levelData.Split("\n"[0]);

        for (int i = 1; i < levelDataLines.Length - 1; i++) {

            // Each row needs at least 17 comma-separated fields, or the indexing below throws.
            string[] levelDataValues = levelDataLines[i].Split(","[0]);

            LevelLogic row = new LevelLogic();

            // A field that fails to parse leaves its value at 0.
            int.TryParse(levelDataValues[0], out row.level);
            int.TryParse(levelDataValues[1], out row.numberOfBars);
            int.TryParse(levelDataValues[2], out row.bar0);
            int.TryParse(levelDataValues[3], out row.bar1);
            int.TryParse(levelDataValues[4], out row.bar2);
            int.TryParse(levelDataValues[5], out row.bar3);
            int.TryParse(levelDataValues[6], out row.bar4);
            int.TryParse(levelDataValues[7], out row.bar5);
            int.TryParse(levelDataValues[8], out row.bar6);
            int.TryParse(levelDataValues[9], out row.bar7);
            int.TryParse(levelDataValues[10], out row.bar8);
            int.TryParse(levelDataValues[11], out row.bar9);
            int.TryParse(levelDataValues[12], out row.bar10);
            int.TryParse(levelDataValues[13], out row.bar11);
            int.TryParse(levelDataValues[14], out row.bar12);
            int.TryParse(levelDataValues[15], out row.bar13);
            int.TryParse(levelDataValues[16], out row.chord);

            levels.Add(row);
        }

    }


}

/// <summary>
/// One parsed row: a level number, a bar count, fourteen bar values and a chord index.
/// </summary>
public class LevelLogic {

    public int level;
    public int numberOfBars;
    public int bar0;
    public int bar1;
    public int bar2;
    public int bar3;
    public int bar4;
    public int bar5;
    public int bar6;
    public int bar7;
    public int bar8;
    public int bar9;
    public int bar10;
    public int bar11;
    public int bar12;
    public int bar13;
    public int chord;

}
