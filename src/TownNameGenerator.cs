/*
 * Builds a random town name from the first three columns of CharacterData.location. Each column is
 * scanned from row 1 for its first empty cell, which sets how many rows can be picked in that
 * column. One row is then drawn per column, and the result is the first piece, a space, and the
 * second and third pieces run together.
 */
using UnityEngine;

public class TownNameGenerator
{
    public static string GenerateTownName()
    {
        // Loop through CSV to find the last sentence parts
        int part1 = CharacterData.location.Length - 1; 
        for ( int i = 1; i < CharacterData.location.Length; ++i)
        {
            if ( string.IsNullOrEmpty(CharacterData.location[i][0]) )
            {
                // If the first empty cell is at row 5, part1 becomes 3, and Random.Range(0, 3) + 1
                // below picks a row from 1 to 3; row 0 is never read.
                part1 = i - 2;
                break;
            }
        }

        int part2 = CharacterData.location.Length - 1;
        for ( int i = 1; i < CharacterData.location.Length; ++i)
        {
            if ( string.IsNullOrEmpty(CharacterData.location[i][1]) )
            {
                part2 = i - 2;
                break;
            }
        }

        int part3 = CharacterData.location.Length - 1;
        for ( int i = 1; i < CharacterData.location.Length; ++i)
        {
            if ( string.IsNullOrEmpty(CharacterData.location[i][2]) )
            {
                part3 = i - 2;
                break;
            }
        }

        string chunk1 = CharacterData.location[Random.Range(0, part1) + 1][0];
        string chunk2 = CharacterData.location[Random.Range(0, part2) + 1][1];
        string chunk3 = CharacterData.location[Random.Range(0, part3) + 1][2];

        // If the middle piece ends with the last piece's first character, one copy is dropped, so
        // "Oak" and "kirk" become "Oakirk".
        if ( chunk2.EndsWith(chunk3.Substring(0,1)) )
        {
            chunk2 = chunk2.Remove(chunk2.Length-1);
        }
        
        return string.Format("{0} {1}{2}", chunk1, chunk2, chunk3);
    }
}
