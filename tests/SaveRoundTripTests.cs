/*
 * Saves a filled-in character through the game's export and encrypted save path, reads it back and
 * checks the fields. Each run uses its own file under the persistent data path and deletes it
 * afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// A character goes through the game's own save path and back: Character.CharacterExport (MiniJSON),
// SaveHelper.SaveJSONFile / LoadJSONFileEncrypted (Cryptography -> PluginInterface -> libPluginNative.so),
// Character.CharacterImport.
public class SaveRoundTripTests
{
	[Fact]
	public void CharacterWrittenBySaveHelperIsReadBackThroughTheNativeCipher()
	{
		Character saved = ScriptableObject.CreateInstance<Character>();
		// The non-ASCII letter and the quotes in these names test JSON escaping and text encoding
		// through the cipher.
		saved.firstName = "Siân";
		saved.lastName = "O'Brien \"Bee\"";
		saved.genderNumber = 1;
		saved.stereotypeNumber = 7;
		saved.hobby1 = "daytime tv";
		saved.pRom = true;
		saved.created = new DateTime(2021, 3, 4, 5, 6, 7);
		// The -1 checks that negative numbers survive, and the order of the values must come back
		// unchanged.
		saved.candidateVisitedRestaurants = new int[] { 2, -1, 5 };
		saved.hadConversation = new bool[20];
		// Only index 3 is set, so the check shows the position was kept and not just that some
		// value is true.
		saved.hadConversation[3] = true;
		saved.personalityRevealed = new bool[5];
		saved.interestConversation = new bool[3];

		// The "N" format gives 32 hex digits with no hyphens, so runs never share a file.
		string fileName = "SaveRoundTrip." + Guid.NewGuid().ToString("N") + ".txt";
		string path = Application.persistentDataPath + "/" + fileName;
		try
		{
			// Saving takes the bare file name, while loading takes the full path built above.
			SaveHelper.SaveJSONFile(fileName, saved.CharacterExport());
			// Decrypt throws if the native library is missing, so this only passes through it.
			string json = SaveHelper.LoadJSONFileEncrypted(path);

			Character loaded = ScriptableObject.CreateInstance<Character>();
			loaded.CharacterImport(json);

			Assert.Equal("Siân", loaded.firstName);
			Assert.Equal("O'Brien \"Bee\"", loaded.lastName);
			Assert.Equal(1, loaded.genderNumber);
			Assert.Equal(7, loaded.stereotypeNumber);
			Assert.Equal("daytime TV", loaded.hobby1);
			Assert.True(loaded.pRom);
			Assert.Equal(saved.created, loaded.created);
			Assert.Equal(new int[] { 2, -1, 5 }, loaded.candidateVisitedRestaurants);
			Assert.True(loaded.hadConversation[3]);
		}
		finally
		{
			// Runs even when an assertion fails, so no encrypted file is left behind.
			File.Delete(path);
		}
	}
}
