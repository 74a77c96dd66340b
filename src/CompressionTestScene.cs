/*
 * Builds one random character and hands it to every body for generation. Every sprite slot then
 * shows one randomly chosen atlas sprite. Start runs this once.
 */
using System;
using UnityEngine;

public class CompressionTestScene : MonoBehaviour
{
    public CharacterBody[] bodies;
    public UISprite[] sprites;

    void Start()
    {
        GenerateCharacters();
    }

    public void GenerateCharacters()
    {
        Character character = ScriptableObject.CreateInstance<Character>();
        character.NewRandomCharacter();

        // Index is drawn from the first sprite's atlas and reused for all, so each atlas needs at
        // least that many sprites.
        int randomSpriteIndex = UnityEngine.Random.Range(0, sprites[0].atlas.spriteList.Count);
        foreach (CharacterBody body in bodies)
        {
            body.character = character;
            body.GenerateCharacter();
        }

        foreach (UISprite sprite in sprites)
        {
            sprite.spriteName = sprite.atlas.spriteList[randomSpriteIndex].name;
            sprite.MakePixelPerfect();
        }
    }
}
