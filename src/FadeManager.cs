using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen image to black, loads the scene (with a second scene added on top of it, as a
/// stage on its base DestScene0), and fades back in. The last request wins: one that comes while
/// fading replaces the one not yet loaded, or fades out again once the last has loaded.
/// </summary>
public class FadeManager : MonoBehaviour
{
    // シングルトン
    private static FadeManager instance;

    public Image fadeImage;

    private bool isFading;
    private string nextScene, nextAddScene;

    public static FadeManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (FadeManager)FindObjectOfType(typeof(FadeManager));

                if (instance == null)
                {
                    Debug.LogError(typeof(FadeManager) + "is nothing");
                }
            }

            return instance;
        }
    }

    public void Awake()
    {
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    public void LoadScene(string scene, string addScene, float interval)
    {
        // Callers have already set PlayData for this scene, so it replaces any request still pending.
        nextScene = scene;
        nextAddScene = addScene;
        if (isFading) return;
        StartCoroutine(Fade(interval));
    }

    private IEnumerator Fade(float interval)
    {
        isFading = true;
        fadeImage.enabled = true;

        float time = 0;
        while (nextScene != null)
        {
            while (time < interval)
            {
                time += Time.deltaTime;
                SetAlpha(time / interval);
                yield return null;
            }

            SceneManager.LoadScene(nextScene);
            if (nextAddScene != null)
            {
                SceneManager.LoadScene(nextAddScene, LoadSceneMode.Additive);
            }
            nextScene = null;
            yield return null;

            while (time > 0 && nextScene == null)
            {
                time -= Time.deltaTime;
                SetAlpha(time / interval);
                yield return null;
            }
        }

        fadeImage.enabled = false;
        isFading = false;
    }

    private void SetAlpha(float alpha)
    {
        fadeImage.color = new Color(0, 0, 0, Mathf.Clamp01(alpha));
    }
}
