using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handling of saving locally, reading encryption, and getting in and out the Cloud. 
/// </summary>
public static class SaveHelper
{
    /// <summary>
    /// Reads only the first line, matching the single WriteLine the save methods write. A missing
    /// file returns an empty string. Errors from Decrypt propagate, and LoadBackupSaveFile relies
    /// on that to retry the file unencrypted.
    /// </summary>
    public static string LoadJSONFileEncrypted( string saveFileName )
    {
        StreamReader loadFile = null;
        string encryptedData = string.Empty;

        if( File.Exists( saveFileName ) )
        {
            loadFile = new StreamReader( saveFileName );

            // read data in
            string data = loadFile.ReadLine();

            // decrypt the data
            string decryptedData = Cryptography.Decrypt( data );
            encryptedData = decryptedData;
        }

        if( loadFile != null )
        {
            loadFile.Close();
        }

        return encryptedData;
    }
    
    /// <summary>
    /// Same as LoadJSONFileEncrypted but returns the first line as plain text; the warning is
    /// logged whenever the file exists.
    /// </summary>
    public static string LoadJSONFileNoEncryption( string saveFileName )
    {
        StreamReader loadFile = null;
        string encryptedData = string.Empty;
        
        if( File.Exists( saveFileName ) )
        {
            loadFile = new StreamReader( saveFileName );
            
            // read plain data
            string data = loadFile.ReadLine();

            UnityEngine.Debug.LogWarning(  "Save File Not Encrypted" );
            encryptedData = data;
        }
        
        if( loadFile != null )
        {
            loadFile.Close();
        }
        
        return encryptedData;
    }
    
    /// <summary>
    /// Save File with Cloud
    /// </summary>
    /// <param name='saveFileName'>
    /// Name of thes save file.
    /// </param>
    public static void SaveJSONFileAndCloud( string saveFileName, string json )
    {
        // The path is always GameA.txt under persistentDataPath; saveFileName does not choose it.
        string filePath = Application.persistentDataPath + "/GameA.txt";
        StreamWriter saveFile = null;
        saveFile = File.CreateText( filePath );
        if( saveFile == null )
        {
            UnityEngine.Debug.LogWarning( "SaveHelper::SaveJSONFileAndCloud() opening file for writing failed: " + filePath );
        }

        // encrypt the JSON
        string encryptedJSON = string.Empty;
        // If encryption throws, the plain JSON is written and sent to the cloud; the loaders can
        // still read it through the unencrypted fallback.
        try
        {
            encryptedJSON = Cryptography.Encrypt( json );
        }
        catch
        {
            UnityEngine.Debug.LogWarning( "Error with Encryption" );
            encryptedJSON = json;
        }
        
        saveFile.WriteLine( encryptedJSON );
        saveFile.Close();
        
        // The cloud gets exactly the string written locally, encrypted or not.
        Top.Instance.SaveGameInCloud( encryptedJSON );
    }
    
    /// <summary>
    /// Save File
    /// </summary>
    /// <param name='saveFileName'>
    /// Save file to use
    /// </param>
    /// <param name='json'>
    /// Date to store in the save file
    /// </param>
    public static void SaveJSONFile( string saveFileName, string json )
    {
        // saveFileName is a bare file name joined to persistentDataPath, e.g. the
        // "GameA.<binary>.backup" names from SaveRollingBackup.
        string filePath = Application.persistentDataPath + "/" + saveFileName;
        StreamWriter saveFile = null;
        saveFile = File.CreateText( filePath );
        if( saveFile == null )
        {
            UnityEngine.Debug.LogWarning( "SaveHelper::SaveJSONFile() opening file for writing failed: " + filePath );
        }

        // encrypt the JSON
        string encryptedJSON = string.Empty;
        try
        {
            encryptedJSON = Cryptography.Encrypt( json );
        }
        catch
        {
            UnityEngine.Debug.LogWarning( "Error with Encryption" );
            encryptedJSON = json;
        }

        saveFile.WriteLine( encryptedJSON );
        saveFile.Close();
    }

    /// <summary>
    /// Load a DateTime from a Dictionary. This handles the bug we have with DateTimes being converted
    /// to ISO8601 strings instead of something we can parse using DateTime.TryParse().
    /// </summary>
    /// <returns>
    /// A System.DateTime
    /// </returns>
    /// <param name='dict'>
    /// Dictionary containing the DateTime.
    /// </param>
    /// <param name='dateTimeKeyName'>
    /// Key name of the DateTime we want to load.
    /// </param>
    /// <param name='timestampKeyName'>
    /// Key name of the long timestamp that represents the DateTime as a number.
    /// </param>
    public static DateTime LoadDateTimeFromJSON( Dictionary<string, object> dict, string dateTimeKeyName, string timestampKeyName )
    {
        return LoadDateTimeFromJSON( dict, dateTimeKeyName, timestampKeyName, DateTime.UtcNow );
    }

    /// <summary>
    /// The parseable date string wins over the timestamp. The timestamp is a DateTime.ToBinary
    /// value, not milliseconds. Both values are cast to string, so a non-string entry throws
    /// InvalidCastException.
    /// </summary>
    public static DateTime LoadDateTimeFromJSON( Dictionary<string, object> dict, string dateTimeKeyName, string timestampKeyName, DateTime defaultValue )
    {
        DateTime date;
        if( dict.ContainsKey( dateTimeKeyName ) && DateTime.TryParse( (string)dict[dateTimeKeyName], out date ) )
        {
            return date;
        }

        long ms;
        if( dict.ContainsKey( timestampKeyName ) && long.TryParse( (string)dict[timestampKeyName], out ms ) )
        {
            return DateTime.FromBinary( ms );
        }

        return defaultValue;
    }

    /// <summary>
    /// One backup is removed per save once at least this many exist, so three backups stay three
    /// after a new one is added.
    /// </summary>
    private static readonly int ROLLING_BACKUP_COUNT = 3;

    public static bool LoadBackupSaveFile()
    {
        string[] backupFiles = GetRollingBackupFiles();

        if( backupFiles.Length == 0 )
        {
            return false;
        }

        // Order by newest to oldest
        List<string> files = new List<string>( backupFiles );
        // Newest first, by the date in the file name; names that don't parse get MinValue and sort
        // last.
        files.Sort((a,b) => 
        {
            // Sort to get newest date first
            DateTime d1 = GetDateTimeFromBackupFile( a );
            DateTime d2 = GetDateTimeFromBackupFile( b );
            return d1.CompareTo( d2 ) * -1;
        });

        bool loadSucceeded = false;
        
        // Files are tried newest first and the first one that loads stops the loop.
        for( int i=0; i<files.Count; ++i )
        {
            // try loading in encrypted first
            try
            {
                string encryptedJson = LoadJSONFileEncrypted( files[ i ] );
                Player.LoadSaveFile( encryptedJson );
                loadSucceeded = true;
            }
            catch
            {
                // Just incase is NOT encrypted
                try
                {
                    string saveJson = LoadJSONFileNoEncryption( files[ i ] );
                    Player.LoadSaveFile( saveJson );
                    UnityEngine.Debug.LogWarning( "Not Encrypted save file!" );
                    loadSucceeded = true;
                }
                catch{}
            }

            if( loadSucceeded )
            {
                UnityEngine.Debug.LogWarning( "Loaded backup file with date - " + GetDateTimeFromBackupFile( files[i] ) );
                break;
            }
        }

        return loadSucceeded;
    }
    
    public static void SaveRollingBackup()
    {
        // Removing before writing keeps the count at three when three already exist.
        RemoveOldestRollingBackup();

        string json = Player.SaveToJSON();
        // ToBinary of the current UTC time becomes the middle name segment that
        // GetDateTimeFromBackupFile parses back.
        string dateStr = DateTime.UtcNow.ToBinary().ToString();
        SaveHelper.SaveJSONFile( "GameA." + dateStr + ".backup", json );
    }
    
    public static void RemoveAllRollingBackups()
    {
        string[] files = GetRollingBackupFiles();
        foreach( string file in files )
        {
            File.Delete( file );
        }
    }
    
    private static void RemoveOldestRollingBackup()
    {
        string[] files = GetRollingBackupFiles();

        if( files.Length >= ROLLING_BACKUP_COUNT )
        {
            string oldestFile = null;
            // Starting at MaxValue means any file is picked, and a name that doesn't parse
            // (MinValue) is deleted first.
            DateTime oldestTime = DateTime.MaxValue;
            foreach( string file in files )
            {
                DateTime fileTime = GetDateTimeFromBackupFile( file );
                if( fileTime < oldestTime )
                {
                    oldestFile = file;
                    oldestTime = fileTime;
                }
            }

            if( !string.IsNullOrEmpty( oldestFile ) )
            {
                File.Delete( oldestFile );
            }
        }
    }
    
    private static string[] GetRollingBackupFiles()
    {
        string saveFilePath = Application.persistentDataPath + "/";
        // Matches every *.backup file in persistentDataPath, not only GameA ones.
        string[] fileNames = System.IO.Directory.GetFiles( saveFilePath, "*.backup" );
        return fileNames;
    }
    
    private static DateTime GetDateTimeFromBackupFile( string file )
    {
        long ticks;
        // Segment 1 is the text between the first two dots: "GameA.<binary>.backup" gives the
        // binary date. A name with no dot has no segment 1 and throws.
        string[] fileNameSegments = Path.GetFileName( file ).Split( '.' );
        if( long.TryParse( fileNameSegments[ 1 ], out ticks ) ) 
        {
            return DateTime.FromBinary( ticks );
        }
        else
        {
            return DateTime.MinValue;
        }
    }
}
