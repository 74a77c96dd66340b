using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Toolbox is a static class which provides random, yet important things.
/// </summary>
public static class ToolBox
{
    /// <summary>
    /// Fisher–Yates shuffle: integer Random.Range excludes n, so j runs from i to n-1. An empty
    /// array is left as is.
    /// </summary>
    public static void ShuffleThisArray( ref int[] data )
    {
        int n = data.Length;
        for( int i = 0; i < n; i++ )
        {
            // NOTE: Don't make j static, otherwise the function will NOT produce a random shuffle
            int j = UnityEngine.Random.Range( i, n );
            int temp = data[i];
            data[i] = data[j];
            data[j] = temp;
        }
    }
    
    /// <summary>
    /// Same shuffle as the int overload.
    /// </summary>
    public static void ShuffleThisArray( ref float[] data )
    {
        int n = data.Length;
        for( int i = 0; i < n; i++ )
        {
            // NOTE: Don't make j static, otherwise the function will NOT produce a random shuffle
            int j = UnityEngine.Random.Range( i, n );
            float temp = data[i];
            data[i] = data[j];
            data[j] = temp;
        }
    }

    /// <summary>
    /// Same shuffle as the int overload.
    /// </summary>
    public static void ShuffleThisArray(ref bool[] data)
    {
        int n = data.Length;
        for (int i = 0; i < n; i++)
        {
            // NOTE: Don't make j static, otherwise the function will NOT produce a random shuffle
            int j = UnityEngine.Random.Range(i, n);
            bool temp = data[i];
            data[i] = data[j];
            data[j] = temp;
        }
    }

    /// <summary>
    /// Same shuffle as the int overload.
    /// </summary>
    public static void ShuffleThisArray( ref string[] data )
    {
        int n = data.Length;
        for( int i = 0; i < n; i++ )
        {
            // NOTE: Don't make j static, otherwise the function will NOT produce a random shuffle
            int j = UnityEngine.Random.Range( i, n );
            string temp = data[i];
            data[i] = data[j];
            data[j] = temp;
        }
    }
    
    /// <summary>
    /// Walks n down from size-1 to 1, swapping slot n with a slot picked from 0..n; lists
    /// of 0 or 1 items are unchanged.
    /// </summary>
    public static void Shuffle<T>( this BetterList<T> list )
    {
        int n = list.size;
        while( n > 1 ) 
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
    
    /// <summary>
    /// Same swap pattern as the BetterList overload, using Count.
    /// </summary>
    public static void Shuffle<T>( this List<T> list ) 
    {
        int n = list.Count;
        while( n > 1 ) 
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Returns a random bool.
    /// </summary>
	public static bool RandomBool()
	{
	    // The float Range includes both ends; exactly 0.5 returns false.
	    return UnityEngine.Random.Range(0f, 1f) > 0.5f;
	}

    /// <summary>
    /// Only the first character changes, "abc" becomes "Abc"; a null or empty string throws.
    /// </summary>
    public static string UpperCaseFirst( string name )
    {
        return Char.ToUpperInvariant( name[ 0 ] ) + name.Substring( 1 );
    }
    
    public static string LowerCaseFirst( string name )
    {
        return Char.ToLowerInvariant( name[ 0 ] ) + name.Substring( 1 );
    }
    
    /// <summary>
    /// Determines whether the given string starts with an uppercase letter. Returns true if
	/// a number comes before the first letter; other characters are skipped.
    /// </summary>
    public static bool IsUpperCaseFirst( string str )
    {
        // Null or empty returns false. "3rd" is true, "!B" is true, "-a" is false.
        if( !String.IsNullOrEmpty( str ) )
        {
            for( int i=0; i<str.Length; ++i )
            {
                if( Char.IsNumber( str[ i ] ) )
                {
                    return true;
                }

                if( Char.IsLetter( str[ i ] ) )
                {
                    return Char.IsUpper( str[ i ] );
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Determines whether the specified value is odd.
    /// </summary>
	public static bool IsOdd(int value)
	{
	    // C# keeps the sign of the remainder (-3 % 2 is -1), so the test is != 0 rather than == 1.
	    return value % 2 != 0;
	}
    
    /// <summary>
    /// Parses a string of a float while keeping decimal places.
    /// </summary>
    /// <returns>
    /// The float.
    /// </returns>
    public static bool TryParseFloat( string str, out float result )
    {
        // NOTE: Allow all number styles and always use the invariant (fixed) locale
        return float.TryParse( str, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
           | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign
           | NumberStyles.AllowParentheses | NumberStyles.AllowDecimalPoint
           | NumberStyles.AllowThousands | NumberStyles.AllowExponent
           | NumberStyles.AllowCurrencySymbol,
           CultureInfo.InvariantCulture, out result );
    }
    
    /// <summary>
    /// Parses a string of a float while keeping decimal places.
    /// </summary>
    /// <returns>
    /// The float.
    /// </returns>
    public static float ParseFloat( string str )
    {
        float result = 0.0f;
        // Invariant culture on every device: "1,234.5" gives 1234.5 and "(2)" gives -2.
        if( TryParseFloat( str, out result ) )
        {
            return result;
        }
        else
        {   
            // NOTE: Don't log an error here because whether this is a warning or an error depends
            // on how it's used, as well as the intended value the caller wants.
            throw new FormatException( "Trying to parse string as float failed." );
        }
    }
    
    /// <summary>
    /// Parses a string of a double while keeping decimal places.
    /// </summary>
    /// <returns>
    /// The double.
    /// </returns>
    public static bool TryParseDouble( string str, out double result )
    {
        // NOTE: Allow all number styles and always use the invariant (fixed) locale
        return double.TryParse( str, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
           | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign
           | NumberStyles.AllowParentheses | NumberStyles.AllowDecimalPoint
           | NumberStyles.AllowThousands | NumberStyles.AllowExponent
           | NumberStyles.AllowCurrencySymbol,
           CultureInfo.InvariantCulture, out result );
    }
    
    /// <summary>
    /// Parses a string to a double.
    /// </summary>
    /// <returns>
    /// The double.
    /// </returns>
    public static double ParseDouble( string str )
    {
        double result = 0.0d;
        // Throws FormatException on failure, like ParseFloat.
        if( TryParseDouble( str, out result ) )
        {
            return result;
        }
        else
        {   
            throw new FormatException( "Trying to parse string as double failed." );
        }
    }
    
    /// <summary>
    /// Determines whether two files are equal.
    /// </summary>
    /// <returns>
    /// <c>true</c> if equal; otherwise, <c>false</c>.
    /// </returns>
    /// <param name='path1'>
    /// Path1.
    /// </param>
    /// <param name='path2'>
    /// Path2.
    /// </param>
    public static bool FileEquals( string path1, string path2 )
    {
        // Both files are read fully into memory; a missing file throws.
        byte[] file1 = File.ReadAllBytes( path1 );
        byte[] file2 = File.ReadAllBytes( path2 );

        return ByteArraysEqual( file1, file2 );
    }
    
    /// <summary>
    /// Determines whether two byte arrays are equal.
    /// </summary>
    /// <returns>
    /// <c>true</c> if pass; otherwise, <c>false</c>.
    /// . </returns>
    /// <param name='array1'>
    /// Array1.
    /// </param>
    /// <param name='array2'>
    /// Array2.
    /// </param>
    public static bool ByteArraysEqual( byte[] array1, byte[] array2 )
    {
        // Arrays of different length are unequal without comparing bytes; a null array throws.
        if( array1.Length == array2.Length )
        {
            for( int i=0; i<array1.Length; ++i )
            {
                if( array1[ i ] != array2[ i ] )
                {
                    return false;
                }
            }

            return true;
        }
        else
        {
            return false;
        }
    }
	
	/// <summary>
    /// Setup a RGB colour.
    /// </summary>
    /// <returns>
    /// A UnityEngine.Color
    /// </returns>
    /// <param name='r'>
    /// Red (0-255).
    /// </param>
    /// <param name='g'>
    /// Green (0-255).
    /// </param>
    /// <param name='b'>
    /// Blue (0-255).
    /// </param>
    public static Color MakeColorRGB( float r, float g, float b )
    {
        // Alpha 255 makes the colour fully opaque.
        return MakeColorRGBA(r, g, b, 255);
    }

    /// <summary>
    /// Setup a RGB colour with alpha.
    /// </summary>
    /// <returns>
    /// A UnityEngine.Color
    /// </returns>
    /// <param name='r'>
    /// Red (0-255).
    /// </param>
    /// <param name='g'>
    /// Green (0-255).
    /// </param>
    /// <param name='b'>
    /// Blue (0-255).
    /// </param>
    /// <param name='a'>
    /// A (0-255).
    /// </param>
    public static Color MakeColorRGBA( float r, float g, float b, float a )
    {
        // 0-255 inputs scale to Unity's 0-1 range, so (255, 128, 0) gives (1, 0.502, 0). Values
        // are not clamped.
        return new Color( r / 255f, g / 255f, b / 255f, a / 255f );
    }

    /// <summary>
    /// Determines if a supplied char is a vowel.
    /// </summary>
    public static bool CharIsVowel( char c )
    {
        // Only plain English vowels; 'y' and accented letters return false.
        return c == 'A' 
            || c == 'a'
            || c == 'E'
            || c == 'e'
            || c == 'I'
            || c == 'i'
            || c == 'O'
            || c == 'o'
            || c == 'U'
            || c == 'u';
    }
    
    /// <summary>
    /// Converts the IList to a List of ints.
    /// </summary>
    /// <returns>
    /// The IL ist to int list.
    /// </returns>
    /// <param name='list'>
    /// IList.
    /// </param>
    public static List<int> ConvertIListToIntList( System.Collections.IList list )
    {
        List<int> returnVal = new List<int>();
        for( int i = 0; i < list.Count; i++ )
        {
            // Convert.ToInt32 accepts any boxed number and rounds doubles to even, so 2.5 becomes
            // 2. Non-numeric or out-of-range values throw.
            returnVal.Add( Convert.ToInt32( list[ i ] ) );
        }

        return returnVal;
    }
    
    /// <summary>
    /// Converts the IL ist to bool list.
    /// </summary>
    /// <returns>
    /// The IL ist to bool list.
    /// </returns>
    /// <param name='list'>
    /// List.
    /// </param>
    public static List<bool> ConvertIListToBoolList( System.Collections.IList list )
    {
        List<bool> returnVal = new List<bool>();
        for( int i = 0; i < list.Count; i++ )
        {
            // Non-zero numbers become true; strings must read "True" or "False".
            returnVal.Add( Convert.ToBoolean( list[ i ] ) );
        }

        return returnVal;
    }
    
    /// <summary>
    /// Number to ordinal suffix; EN = 1st, any other language just the number alone.
    /// </summary>
    /// <returns>
    /// The number as ordinal.
    /// </returns>
    /// <param name='num'>
    /// Number
    /// </param>
    public static string GetNumberAsOrdinal( int num )
    {
        // Every language except English gets the bare number.
        if( ConversationData.currentTranslationLanguage != GameLanguage.English )
        {
            return num.ToString();
        }

        // The teens come first: 11 and 111 give "th", while 21 gives "21st".
        switch( num % 100 )
        {
        case 11:
        case 12:
        case 13:
            return num + "th";
        }
 
        switch( num % 10 )
        {
        case 1:
            return num + "st";
        case 2:
            return num + "nd";
        case 3:
            return num + "rd";
        default:
            return num + "th";
        }
    }
    
    /// <summary>
    /// Row of CharacterData.colour_eyes for an eye colour preference. The table is shared by both
    /// genders, so the preference is the row itself.
    /// </summary>
    public static int GetEyeIndex( int eyeColourPreference, int genderNumber )
    {
        return eyeColourPreference;
    }
    
    /// <summary>
    /// Find the nth prime number (1st = 2, 2nd = 3, 3rd = 5, ...)
    /// </summary>
    /// <returns>
    /// The prime number.
    /// </returns>
    /// <param name='n'>
    /// Value 'n'
    /// </param>
    public static long FindPrimeNumber( int n )
    {
        // n = 1 returns 2 and n = 4 returns 7. For n of 0 or less the loop never runs and the
        // result is 1.
        int count = 0;
        long a = 2;
        while( count < n )
        {
            long b = 2;
            int prime = 1;
 
            // Trial division up to the square root; for a = 9 it tests b = 2 and 3.
            while( b * b <= a )
            {
                if( a % b == 0 )
                {
                    prime = 0;
                    break;
                }

                b++;
            }
 
            if( prime > 0 )
            {
                count++;
            }

            a++;
        }    // end of While loop 
 
        /*Remove unwanted last increment of the value of a*/
        return ( a - 1 );
    }
    
    /// <summary>
    /// Mirror a texture horizontally and/or vertically (e.g. a photo)
    /// </summary>
    /// <example>
    /// How to use it:
    /// <code>
    /// GetComponent.<Renderer>().material.mainTexture = ToolBox.MirrorTexture(texture, true, false);
    /// </code>
    /// </example>
    public static Texture2D MirrorTexture( Texture2D originalTexture, bool horizontal, bool vertical )
    {
        // The output is always RGBA32 with no mipmaps; GetPixels needs the source to be readable.
        Texture2D flipped = new Texture2D( originalTexture.width, originalTexture.height, TextureFormat.RGBA32, false );
        
        // 1D arrays
        Color[] Pix  = originalTexture.GetPixels(0);
        Color[] Pix2 = flipped.GetPixels(0);
        
        for( int y=0; y<originalTexture.height; ++y )
        {
            for( int x=0; x<originalTexture.width; ++x )
            {
                int xIndex = horizontal ? ( flipped.width - 1 - x ) : x;
                int yIndex = vertical ? ( flipped.height - 1 - y ) : y;
                // The pixel arrays are row-major: index = y * width + x. With width 4 and
                // horizontal set, x = 0 lands at x = 3.
                Pix2[ yIndex * flipped.width + xIndex ] = Pix[ y * originalTexture.width + x ];
            }
        }
        
        flipped.SetPixels( Pix2, 0);
        flipped.Apply();
         
        return flipped;
    }
}
