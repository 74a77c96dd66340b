/*
 * Persistent single loader: the first instance survives scene loads and initializes the data once.
 * UpdateSpreadsheets starts both downloads, and Update waits until both downloaders report every
 * sheet before loading all the data.
 */
using UnityEngine;

public class GetNewSpreadsheets : MonoBehaviour {
	
	static GetNewSpreadsheets Instance;	
	
	public GetCharacterData getCharData;
	public GetConversationData getConvData;
	public CharacterData charData;
	public ConversationData convData;
	public ProbabilityData probData;
	
	bool downloadData = false;
	
	public UILabel debugLabel;
	
	void Awake()
	{
		// Any later copy destroys its own GameObject, so the data is initialized only by the first
		// instance.
		if(Instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this);
			
			convData.Initialize();
			charData.Initialize();
			probData.Initialize();
		}
	}
	
	void Update()
	{
		// Both downloaders must report a nonzero count equal to their sheet total; downloadData is
		// then cleared so loading happens once per request.
		if(downloadData && getCharData.downloaded != 0 
			&& getCharData.downloaded == getCharData.totalSheets
			&& getConvData.downloaded != 0 
			&& getConvData.downloaded == getConvData.totalSheets)
		{
			downloadData = false;
			DebugPrint("updating character data");
			LoadSpreadsheets();
		}
	}
	
	public void LoadSpreadsheets()
	{
		charData.LoadSpreadsheets();
		convData.LoadSpreadsheets();
		probData.GetProbabilities();
		DebugPrint("character data Updated!");
	}

	public void UpdateSpreadsheets()
	{
		downloadData = true;
		DebugPrint("downloading character data");
		getCharData.UpdateSpreadsheets();
		getConvData.UpdateSpreadsheets();
	}
	
	public void DebugPrint(string text)
	{
		debugLabel.text = text;
	}
	
}
