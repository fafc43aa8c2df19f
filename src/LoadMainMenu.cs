/*
 * Uses the same fade-in, async-load, fade-out flow as the battle loader, but loads whatever scene
 * index the caller passes and takes no callback.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadMainMenu : MonoBehaviour
{
    public CanvasGroup canv;
    public Text progressTx;
    public Image LoadingImage;

    public void ShowBackground(int _sceneIndex)
    {
        gameObject.SetActive(true);
        LoadingImage.DOFade(1, 0.3f);
        canv.DOFade(1, 0.3f).OnComplete(() =>
        {
            // The load starts only once the overlay is fully opaque, 0.3 s after the call.
            StartCoroutine(LoadScene(_sceneIndex));
        });
    }

    public void HideBackground()
    {
        LoadingImage.DOFade(0, 0.3f);
        canv.DOFade(0, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    IEnumerator LoadScene(int _index)
    {
        var task = SceneManager.LoadSceneAsync(_index);
        int progress = 0;
        // The percent is truncated, so 0.999 shows 99; the loop ends on the frame that progress
        // reaches 1.
        while (progress < 100)
        {
            progress = (int)(task.progress * 100);
            progressTx.text = string.Format(StringObfuscator.Get("TXT_LOADING"), progress);
            yield return null;
        }
    }
}
