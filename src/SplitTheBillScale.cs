/*
 * Reports each trigger entry to the game as a coin landing and keeps its rotation level every
 * frame.
 */
using UnityEngine;

public class SplitTheBillScale : MonoBehaviour
{
    public SplitTheBillGame game;
    
    void OnTriggerEnter2D(Collider2D collider)
    {
        game.CoinLandedInScale(this, collider.gameObject);
    }
    
    void LateUpdate()
    {
        transform.rotation = Quaternion.identity;
    }
}
