/*
 * Tests that fill ConversationData's static tables by hand and read them back through the game's
 * callers. KittyMessageProvider looks up a kitty_new_player row, Top moves coins into the
 * PlayerStats that Player reads, and SetLanguageDictionary swaps the other_text strings for
 * Spanish and back. Each test calls EngineLoop.Reset first and puts back any shared static it
 * changed, because the tables, Top.Instance and the current language stay alive across tests in
 * the same process.
 */
using UnityEngine;
using Xunit;

// ConversationData's row lookup and language switch, the player's purse, through the game's callers.
public class ConversationDataTests
{
	[Fact]
	public void NewPlayerKittyLineIsFoundByItsIdAndAMissingIdEndsTheChain()
	{
		EngineLoop.Reset();
		ConversationData convData = new GameObject("convData").AddComponent<ConversationData>();
		// Row 0 is the header. The two data rows carry the ids the test looks up, so an id past
		// the last row has nothing to match and the lookup returns null.
		ConversationData.kitty_new_player = new string[][] {
			new string[] { "hash", "level", "expression", "text" },
			new string[] { "#kittyNewPlayer01", "1", "happy", "Welcome!" },
			new string[] { "#kittyNewPlayer01a", "1", "wink", "Here is your office." },
		};
		convData.SetLanguageDictionary(GameLanguage.English);
		KittyMessageProvider provider = new KittyMessageProvider();

		KittyMessageInfo info = provider.GetNewPlayerInfoFromHash("#kittyNewPlayer01a");

		Assert.Equal("wink", info.expression);
		Assert.Equal("Here is your office.", info.messageText);
		Assert.Null(provider.GetNewPlayerInfoFromHash("#kittyNewPlayer01b"));
	}

	[Fact]
	public void CoinsGoThroughTopIntoAndOutOfThePlayersPurse()
	{
		EngineLoop.Reset();
		// Inactive, so Top's Awake (the whole game start) does not run; only its stats are needed.
		GameObject holder = new GameObject("top");
		holder.SetActive(false);
		Top top = holder.AddComponent<Top>();
		top.playerStats = holder.AddComponent<PlayerStats>();
		Top.Instance = top;
		try
		{
			uint before = Player.GetCoins();
			Top.AddCoinsToPlayer(30, false);

			Assert.Equal(before + 30, Player.GetCoins());
			// HasEnoughCoins takes an int and the boundary is inclusive. Starting from 0 and
			// adding 30, a price of 30 is affordable and 31 is not.
			Assert.True(Player.HasEnoughCoins((int)(before + 30)));
			Assert.False(Player.HasEnoughCoins((int)(before + 31)));

			Top.RemoveCoinsFromPlayer(20, false);
			Assert.Equal(before + 10, Player.GetCoins());
		}
		finally
		{
			// Cleared so that later tests do not find this inactive Top as the live instance.
			Top.Instance = null;
		}
	}

	[Fact]
	public void SpanishSwitchTranslatesAndGendersThePersonalityName()
	{
		// Needs the shipped row "#perscat01,Activ@oa" in TextFiles/Translation/Spanish/t_ui_other_text.txt.
		EngineLoop.Reset();
		ConversationData convData = new GameObject("convData").AddComponent<ConversationData>();
		ConversationData.other_text = new string[][] {
			new string[] { "hash", "note", "text" },
			new string[] { "#perscat01", "", "Shy" },
		};
		try
		{
			convData.SetLanguageDictionary(GameLanguage.Spanish);

			Assert.Equal(GameLanguage.Spanish, ConversationData.currentTranslationLanguage);
			Assert.Equal("Activo", TranslationText.GetPersonalityString(0, Gender.Male));
			Assert.Equal("Activa", TranslationText.GetPersonalityString(0, Gender.Female));

			convData.SetLanguageDictionary(GameLanguage.English);
			Assert.Equal("Shy", TranslationText.GetPersonalityString(0, Gender.Female));
		}
		finally
		{
			// Switching back to English even when an assertion fails keeps the language static at
			// English for later tests.
			convData.SetLanguageDictionary(GameLanguage.English);
		}
	}
}
