using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen image to black, loads the scene (with a second scene added on top of it, as a
/// stage on its base DestScene0), and fades back in.
/// </summary>
public class FadeManager : MonoBehaviour
{
    // シングルトン
    private static FadeManager instance;

    public Image fadeImage;

    private bool isFading;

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
        // A second call while fading would load the scene twice.
        if (isFading) return;
        StartCoroutine(Fade(scene, addScene, interval));
    }

    private IEnumerator Fade(string scene, string addScene, float interval)
    {
        isFading = true;
        fadeImage.enabled = true;

        float time = 0;
        while (time < interval)
        {
            time += Time.deltaTime;
            SetAlpha(time / interval);
            yield return null;
        }

        SceneManager.LoadScene(scene);
        if (addScene != null)
        {
            SceneManager.LoadScene(addScene, LoadSceneMode.Additive);
        }
        yield return null;

        time = 0;
        while (time < interval)
        {
            time += Time.deltaTime;
            SetAlpha(1 - time / interval);
            yield return null;
        }

        fadeImage.enabled = false;
        isFading = false;
    }

    private void SetAlpha(float alpha)
    {
        fadeImage.color = new Color(0, 0, 0, Mathf.Clamp01(alpha));
    }
}
