/*
 * Fades the sprite's alpha down to minAlphaValue in fixed steps once StartFade is called,
 * optionally destroying the object afterward. The sprite is fetched in Start, so StartFade must
 * not run before Start.
 */
using System.Collections;
using UnityEngine;

public class AlphaFadeSprite : MonoBehaviour
{
    SpriteRenderer sprite;
    public float minAlphaValue;
    public bool destroy;
    public float timeToWait = 0.1f;
    public float changeAlphaPerLoop = 0.3f;

    // Start is called before the first frame update
    void Start()
    {
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    public void StartFade()
    {
        StartCoroutine(AlphaChange());
    }

    IEnumerator AlphaChange()
    {
        Color color = sprite.color;
        // With alpha 1, step 0.5 and minimum 0, the loop writes 0.5 and then 0, and ends after the
        // second wait.
        do
        {
            float newAlpha = color.a - changeAlphaPerLoop;
            if (newAlpha <= minAlphaValue)
            {
                color.a = minAlphaValue;
            }
            else
            {
                color.a = newAlpha;
            }
            sprite.color = color;
            yield return new WaitForSeconds(timeToWait);
        } while (sprite.color.a > minAlphaValue);

        if (destroy)
        {
            Destroy(gameObject);
        }
    }
}
