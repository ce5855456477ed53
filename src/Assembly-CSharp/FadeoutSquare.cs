/*
 * Fades the sprite's alpha from its starting value to zero over two seconds, beginning as soon as
 * the object starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeoutSquare : MonoBehaviour {

    void Start() {
        StartCoroutine(FadeOut(2));
    }

    IEnumerator FadeOut(float time) {
        float startAlpha = GetComponent<SpriteRenderer>().color.a;
        float elapsedTime = 0f;

        while (elapsedTime < time) {
            Color color = GetComponent<SpriteRenderer>().color;

            // Weight is 1 - e^(-3t/T), about 0.78 at half time; it stays below 1, so alpha is set
            // to 0 after the loop.
            float weight = 1 - Mathf.Pow(System.Convert.ToSingle(System.Math.E), -3 * (elapsedTime / time));

            color.a = startAlpha * (1 - weight);
            GetComponent<SpriteRenderer>().color = color;
            
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        Color newColor = GetComponent<SpriteRenderer>().color;
        newColor.a = 0;
        GetComponent<SpriteRenderer>().color = newColor;
    }
}
