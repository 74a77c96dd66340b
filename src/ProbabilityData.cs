/*
 * Turns the text tables held in CharacterData into integer weight tables that character generation
 * can read from static fields. Initialize keeps a single live instance and runs GetProbabilities
 * once for it. GetProbabilities then converts each CharacterData table with one of two parsers.
 * The two-column parser handles traits shared by both genders, and the ten-column parser handles
 * traits split by gender or stereotype. Each parser builds a fresh jagged array with one row per
 * source row and assigns it back through its ref parameter, which replaces whatever the static
 * field held before.
 */
using System.Linq;
using UnityEngine;
///Script provides probability data for generating random characters.
public class ProbabilityData : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance that runs Initialize. Unity's bool conversion makes a destroyed
    /// instance test false, so a later Initialize can then take over.
    /// </summary>
    static ProbabilityData                  Instance;

    #region PROBABILITY DATA VARIABLES
    /// <summary>
    /// Each table has the same row count as its CharacterData source, and row 0 is always left as
    /// zeros. The traits from here to colour_eyes get two columns per row; every other table gets
    /// ten.
    /// </summary>
    public static int[][] faces;
    public static int[][] body;
    public static int[][] noses;

    public static int[][] colour_skin;

    public static int[][] hairstyles_male;
    public static int[][] hairstyles_female;
    public static int[][] accessories_hair_male;
    public static int[][] accessories_hair_female;

    public static int[][] colour_hair_male;
    public static int[][] colour_hair_female;

    public static int[][] eyebrows;
    public static int[][] facial_hair;

    public static int[][] eyes;
    public static int[][] colour_eyes;

    public static int[][] mouths;
    public static int[][] colour_lips;
    public static int[][] make_up;

    public static int[][] clothing_inner_male;
    public static int[][] clothing_outer_male;
    public static int[][] clothing_inner_female;
    public static int[][] clothing_outer_female;

    public static int[][] accessories_body_male;
    public static int[][] accessories_body_female;

    public static int[][] earrings_male;
    public static int[][] earrings_female;

    public static int[][] glasses_male;
    public static int[][] glasses_female;

    public static int[][] outfits_male;
    public static int[][] outfits_female;

    public static int[][] colour_clothes_male;
    public static int[][] colour_clothes_female;
    #endregion

    /// <summary>
    /// Does no setup; the tables are only filled once Initialize or GetProbabilities runs.
    /// </summary>
    public ProbabilityData (){}

    public void Initialize()
    {
        // A second instance removes its whole GameObject at once, so the static tables are not
        // rebuilt by it.
        if (Instance) { DestroyImmediate(gameObject); }

        else
        {
            Instance = this;
            // Keeps this object alive across scene loads so the singleton check above holds for
            // later scenes.
            DontDestroyOnLoad(this);

            // Runs only after Instance is set, and only for the surviving instance.
            GetProbabilities();
        }
    }

    /// <summary>
    /// Converts strings of stereotype data into int probability values
    /// </summary>
    public void GetProbabilities()
    {
        // The last argument is the index of the first column to read. For example, 3 makes the
        // parser read columns 3 and 4 of every row after row 0.
        GetGenderProbabilities (ref CharacterData.faces, ref faces, 3);
        GetGenderProbabilities (ref CharacterData.body, ref body, 3);
        GetGenderProbabilities (ref CharacterData.noses, ref noses, 3);
        GetGenderProbabilities (ref CharacterData.mouths, ref mouths, 3);
        GetGenderProbabilities (ref CharacterData.colour_skin, ref colour_skin, 2);
        GetGenderProbabilities (ref CharacterData.eyebrows, ref eyebrows, 5);
        GetGenderProbabilities (ref CharacterData.eyes, ref eyes, 3);
        GetGenderProbabilities (ref CharacterData.colour_eyes, ref colour_eyes, 4);

        // These calls read ten consecutive columns. For example, 8 reads columns 8 through 17, so
        // every source row past row 0 must have at least 18 entries.
        GetStereotypeProbabilities(ref CharacterData.colour_hair_male, ref colour_hair_male, 4);
        GetStereotypeProbabilities(ref CharacterData.colour_hair_female, ref colour_hair_female, 4);
        GetStereotypeProbabilities(ref CharacterData.hairstyles_male, ref hairstyles_male, 8);
        GetStereotypeProbabilities(ref CharacterData.hairstyles_female, ref hairstyles_female, 8);
        GetStereotypeProbabilities(ref CharacterData.accessories_hair_male, ref accessories_hair_male, 7);
        GetStereotypeProbabilities(ref CharacterData.accessories_hair_female, ref accessories_hair_female, 7);

        GetStereotypeProbabilities(ref CharacterData.facial_hair, ref facial_hair, 7);
        GetStereotypeProbabilities(ref CharacterData.make_up, ref make_up, 7);

        GetStereotypeProbabilities(ref CharacterData.clothing_inner_male, ref clothing_inner_male, 8);
        GetStereotypeProbabilities(ref CharacterData.clothing_outer_male, ref clothing_outer_male, 7);
        GetStereotypeProbabilities(ref CharacterData.clothing_inner_female, ref clothing_inner_female, 8);
        GetStereotypeProbabilities(ref CharacterData.clothing_outer_female, ref clothing_outer_female, 7);

        GetStereotypeProbabilities(ref CharacterData.accessories_body_male, ref accessories_body_male, 8);
        GetStereotypeProbabilities(ref CharacterData.accessories_body_female, ref accessories_body_female, 8);

        GetStereotypeProbabilities(ref CharacterData.glasses_male, ref glasses_male, 7);
        GetStereotypeProbabilities(ref CharacterData.glasses_female, ref glasses_female, 7);
        GetStereotypeProbabilities(ref CharacterData.earrings_male, ref earrings_male, 7);
        GetStereotypeProbabilities(ref CharacterData.earrings_female, ref earrings_female, 7);

        GetStereotypeProbabilities(ref CharacterData.colour_clothes_male, ref colour_clothes_male, 4);
        GetStereotypeProbabilities(ref CharacterData.colour_clothes_female, ref colour_clothes_female, 4);
    }

    /// <summary>
    /// Converts string data into int stereotype probabilities based on gender.
    /// </summary>
    void GetGenderProbabilities(ref string[][] characterData, ref int[][] probability, int columnNumber)
    {
        //Prepare arrays for each stereotype row
        probability = new int[characterData.Length][];
        // Every row, including row 0, gets a zeroed pair. Index 0 is therefore safe to read even
        // though the loop below never fills it.
        for (int i = 0; i < characterData.Length; i++) { probability[i] = new int[2]; }

        //Process data from the string array into the int array: CharacterData.cs
        for (int i = 1; i < characterData.Length; i++)
        {
            // int.Parse throws if the cell is not an integer. A row shorter than columnNumber + 2
            // throws an index exception instead, and in both cases the table is left half filled.
            probability[i][0] = int.Parse(characterData[i][columnNumber + 0]);
            probability[i][1] = int.Parse(characterData[i][columnNumber + 1]);
        }
    }

    /// <summary>
    /// Converts string data into int probabilities for each stereotype.
    /// </summary>
    void GetStereotypeProbabilities(ref string[][] characterData, ref int[][] probability, int columnNumber)
    {
        //Prepare arrays for each stereotype row
        probability = new int[characterData.Length][];
        // Ten slots per row, all starting at zero, so row 0 stays all zeros.
        for (int i = 0; i < characterData.Length; i++) { probability[i] = new int[10]; }

        //Process data from the string array into the int array: CharacterData.cs
        for (int i = 1; i < characterData.Length; i++)
        {
            // Slot k holds the value from column columnNumber + k, keeping the source's column
            // order. Any non-numeric or missing cell throws partway through the row.
            probability[i][0] = int.Parse(characterData[i][columnNumber + 0]);
            probability[i][1] = int.Parse(characterData[i][columnNumber + 1]);
            probability[i][2] = int.Parse(characterData[i][columnNumber + 2]);
            probability[i][3] = int.Parse(characterData[i][columnNumber + 3]);
            probability[i][4] = int.Parse(characterData[i][columnNumber + 4]);
            probability[i][5] = int.Parse(characterData[i][columnNumber + 5]);
            probability[i][6] = int.Parse(characterData[i][columnNumber + 6]);
            probability[i][7] = int.Parse(characterData[i][columnNumber + 7]);
            probability[i][8] = int.Parse(characterData[i][columnNumber + 8]);
            probability[i][9] = int.Parse(characterData[i][columnNumber + 9]);
        }
    }
}
