/*
 * Fades in a loading overlay, then loads the battle scene asynchronously while showing percent
 * progress; hiding fades the overlay out and deactivates it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadBattle : MonoBehaviour
{
    public CanvasGroup canv;
    public Text progressTx;
    public Image LoadingImage;

    public void EnterBattle(System.Action _callback)
    {
        gameObject.SetActive(true);
        LoadingImage.DOFade(1, 0.3f);
        canv.DOFade(1, 0.3f).OnComplete(() =>
        {
            StartCoroutine(LoadScene());
            // Runs in the same frame the load starts, not after the scene has finished loading.
            _callback();
        });
    }
    public void HideLoadBattle()
    {
        LoadingImage.DOFade(0, 0.3f);
        canv.DOFade(0, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    IEnumerator LoadScene()
    {
        var task = SceneManager.LoadSceneAsync(SceneIndex.Battle);
        int progress = 0;
        // Loops until the async operation reports progress 1.0, which is 100; a progress of 0.42
        // shows 42 that frame.
        while (progress < 100)
        {
            progress = (int)(task.progress * 100);
            progressTx.text = string.Format(StringObfuscator.Get("TXT_LOADING"), progress);
            yield return null;
        }
    }
}
