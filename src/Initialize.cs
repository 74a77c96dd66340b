/*
 * Makes sure a Top exists and tells it which stage this scene is: an existing Top is reused,
 * otherwise one is created from the prefab.
 */
using UnityEngine;
public class Initialize : MonoBehaviour
{
	public int levelNumber;
	public GameObject topPrefab;
	
    #region Unity
    private void Awake()
	{
		Top top = FindObjectOfType(typeof(Top)) as Top;
		if (top)
		{
            print("foundTop");
            top.topStage = levelNumber;
		}
		else 
		{			
			GameObject topGameObject = (GameObject)Instantiate(topPrefab);
			top = topGameObject.GetComponent(typeof(Top)) as Top;
            top.topStage = levelNumber;
		}
	}
	
	#endregion
}
