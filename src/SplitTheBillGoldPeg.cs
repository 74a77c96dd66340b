/*
 * Turns this peg gold after Populate. On its first collision it spawns the assigned bonus coin at
 * the peg's position; later hits do nothing.
 */
using UnityEngine;

public class SplitTheBillGoldPeg : MonoBehaviour
{
    public SplitTheBillCoin bonusCoin;
    private UISprite sprite;
    private bool beenHit = false;
    
    public void Populate()
    {
        sprite = GetComponent<UISprite>();
        sprite.spriteName = "peg_gold";
        beenHit = false;
    }
    
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(!beenHit)
        {
            beenHit = true;
            bonusCoin.Spawn(transform.position);
        }
    }
}
