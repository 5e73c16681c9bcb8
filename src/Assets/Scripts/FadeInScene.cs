/*
 * Fades the panel Image from its current alpha to transparent over fadeDuration seconds by lerping
 * the colour each frame in a coroutine started from Start. Halfway through, t is 0.5 and the alpha
 * is half its starting value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeInScene : MonoBehaviour
{
    public Image fadePanel;
    public float fadeDuration = 1f;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(FadeIn());
    }

    public IEnumerator FadeIn()
    {
        fadePanel.enabled = true;
        float elapsedTime = 0f;
        Color startColor = fadePanel.color;
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0);

        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / fadeDuration);
            fadePanel.color = Color.Lerp(startColor, endColor, t);
            yield return null;
        }

        // Sets the end colour exactly. When fadeDuration is 0 or less the loop never runs, so this
        // line does the whole fade.
        fadePanel.color = endColor;
    }
}
