using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Every test drives the same static game state (EngineLoop, Top, the data tables), so test classes must not run at
// the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The data steps of the game's start, in Top.Initialize's order, on the shipped text tables.
public class DataStartTests
{
	[Fact]
	public void StartBuildsClientCandidateLobbyAndDatabaseFromTheTables()
	{
		EngineLoop.Reset();
		Top.databaseList = null;
		Top.queueList = null;

		// Top's own object stays inactive so its Awake (the whole start) does not run.
		GameObject topObject = new GameObject("Top");
		topObject.SetActive(false);
		Top top = topObject.AddComponent<Top>();
		top.playerStats = topObject.AddComponent<PlayerStats>();
		Top.Instance = top;
		Top.musicAudiosource = topObject.AddComponent<AudioSource>();
		// What Player.NewPlayer's volume set-up reaches through Top.pauseMenu.
		PauseMenu pauseMenu = Blank<PauseMenu>();
		pauseMenu.flowTop = top;
		pauseMenu.optionsScreen = Blank<OptionsPauseScreen>();
		Top.pauseMenu = pauseMenu;
		top.topStage = 0;
		top.titleScreen = Blank<TitleScreen>();
		top.titleScreen.vocalTools = Blank<VocalTools>();
		top.titleScreen.vocalTools.kittyVocalClips = new AudioClip[] { Resources.Load<AudioClip>("Audio/kitty") };

		try
		{
			// Top.Initialize: the three loaders, then the temporary player, lobby and database.
			new GameObject("charData").AddComponent<CharacterData>().Initialize();
			new GameObject("convData").AddComponent<ConversationData>().Initialize();
			new GameObject("probData").AddComponent<ProbabilityData>().Initialize();
			CreateCharacters.MakeClientAndCandidate();
			Player.NewPlayer("TempGame");
			Progression.UnlockProgression(1);
			CreateCharacters.MakeLobby();
			CreateCharacters.MakeDatabase(true);

			Assert.Equal(Top.queueSize, Top.queueList.Count);
			Assert.Equal(Progression.databaseSize, Top.databaseList.Count);
			// Unlock 1 is the only stereotype open, so the whole database is made of it.
			Assert.All(Top.databaseList, c => Assert.Equal((int)StereoType.Vintage, c.stereotypeNumber));
			Assert.All(Top.queueList, c => Assert.True(c.isClient));

			foreach (Character c in new[] { Top.client, Top.candidate, Player.character }.Concat(Top.queueList).Concat(Top.databaseList))
			{
				AssertFromTables(c);
			}
		}
		finally
		{
			Top.Instance = null;
		}
	}

	static void AssertFromTables(Character c)
	{
		string[][] surnames = CharacterData.surnames;
		Assert.Contains(c.firstName, CharacterData.first_names.Skip(1).Select(r => r[c.genderNumber]));
		Assert.Contains(surnames.Skip(1), r => c.lastName.StartsWith(r[0].Substring(0, r[0].Length - 1)));
		Assert.Contains(surnames.Skip(1), r => c.lastName.EndsWith(r[1].Substring(1)));
		Assert.Equal(ConversationData.gameText["#stereo0" + c.stereotypeNumber], c.stereotypeText);

		Assert.True(ProbabilityData.faces[c.face][c.genderNumber] > 0);
		Assert.True(ProbabilityData.eyes[c.eyes][c.genderNumber] > 0);
		int[][] hairstyles = c.genderNumber == 0 ? ProbabilityData.hairstyles_male : ProbabilityData.hairstyles_female;
		Assert.InRange(c.hairstyle, 1, hairstyles.Length - 1);
		Assert.True(hairstyles[c.hairstyle][c.stereotypeNumber] > 0);
		string[][] inner = c.genderNumber == 0 ? CharacterData.clothing_inner_male : CharacterData.clothing_inner_female;
		Assert.InRange(c.clothing_inner, 1, inner.Length - 1);
		Assert.InRange(c.colour_eyes, 1, CharacterData.colour_eyes.Length - 1);

		Assert.True(CharacterData.occupationDictionary.ContainsKey(c.occupation));
		foreach (string interest in new[] { c.hobby1, c.hobby2, c.hobby3, c.guiltyPleasure })
		{
			Assert.True(CharacterData.interestsDictionary.ContainsKey(interest), interest);
		}
		Assert.True(CharacterData.badHabitDictionary.ContainsKey(c.badHabit));
		Assert.NotEqual(c.hobby1, c.hobby2);
	}

	// A scene object: the component on an inactive object, its empty object and component fields filled with blank
	// inactive ones (one level deep).
	static T Blank<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(component) != null)
			{
				continue;
			}
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(component, new GameObject(field.Name));
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
			{
				GameObject holder = new GameObject(field.Name);
				holder.SetActive(false);
				field.SetValue(component, holder.AddComponent(field.FieldType));
			}
		}
		return component;
	}
}
