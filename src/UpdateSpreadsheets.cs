using UnityEngine;


/// <summary>
/// Main interface to downloading the latest spreadsheets.
/// </summary>
public class UpdateSpreadsheets : MonoBehaviour
{
	public GetCharacterData getCharData;
	public CharacterData charData;
	public ProbabilityData probData;
	private bool downloadData = false;

	public ConversationData convData;
	public GetConversationData getConvData;

    public UIButton updateSpreadButton;

    void Update()
    {
        if (downloadData)
        {
            // Both downloaders must report every sheet; the != 0 test stops 0 == 0 counting as
            // done.
            if ( getCharData.downloaded != 0 && getCharData.downloaded == getCharData.totalSheets &&
                 getConvData.downloaded != 0 && getConvData.downloaded == getConvData.totalSheets )
            {
                // Cleared first so each request loads the sheets only once.
                downloadData = false;

                //Notes: Character has to be initialized first
                charData.LoadSpreadsheets();
                probData.GetProbabilities();

                convData.LoadSpreadsheets();

                Debug.LogWarning("Spreadsheets Updated!");
                updateSpreadButton.GetComponentInChildren<UISprite>().spriteName = "button_green";
                updateSpreadButton.GetComponentInChildren<UILabel>().text = "Spreadsheets Updated!";

                // NOTE: After loading the spreadsheets we need to reinitialize all DataStores so
                // they use the new values
                InitializeDataStores();
            }
        }
    }

    public void UpdateTheSpreadsheets()
    {
        // Update polls the download counters while this is set.
        downloadData = true;
        updateSpreadButton.GetComponentInChildren<UISprite>().spriteName = "button_yellow";
        updateSpreadButton.GetComponentInChildren<UILabel>().text = "Updating . . .";

        // Start Downloading from Cloud
        getCharData.UpdateSpreadsheets();
        getConvData.UpdateSpreadsheets();
    }

    // NOTE: this should really be in CharacterData.Initialize() but that way there lies
    // a dependency nightmare. Hence we need to explicitly call it from here because there's no
    // way to tell if CharacterData or ConversationData gets initialized first!
    public void InitializeDataStores()
    {
        charData.Initialize();
        convData.Initialize();
        probData.Initialize();
    }
}
