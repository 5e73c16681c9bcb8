/*
 * Title-screen button. The first click plays the attached AudioSource, starts the start-text
 * animation and runs a coroutine that fades the panel to opaque over fadeDuration. The Game scene
 * loads only when the fade ends, and startanim makes later clicks do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class StartButton : MonoBehaviour
{
    private Animator startTextAnim;
    private GameObject startText;
    public Image fadePanel;
    public float fadeDuration = 1f;
    private bool startanim = false;

    void Start()
    {
        startText = GameObject.Find("StartText");
        startText.GetComponent<TextMeshProUGUI>().text = "Start";
        startTextAnim = startText.GetComponent<Animator>();
    }

    public void OnClick()
    {
        if(!startanim){
            GetComponent<AudioSource>().Play();
            startTextAnim.Play("StartText_Animation");
            startanim = true;
            CallCoroutine();   
        }
    }
    
    public void CallCoroutine(){
        StartCoroutine(FadeOutAndLoadScene());
    }

    public IEnumerator FadeOutAndLoadScene()
    {
        fadePanel.enabled = true;
        float elapsedTime = 0f;
        Color startColor = fadePanel.color;
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 1);

        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / fadeDuration);
            fadePanel.color = Color.Lerp(startColor, endColor, t);
            yield return null;
        }

        // Forces full opacity before loading, which covers a fadeDuration of 0 where the loop is
        // skipped.
        fadePanel.color = endColor;
        Debug.Log("LoadScene: Game");
        SceneManager.LoadScene("Game");
    }
}
