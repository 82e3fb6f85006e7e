using UnityEngine;

/// <summary>
/// Opens the stage of the pressed button when it is unlocked; a locked one plays NG.
/// </summary>
public class StageSelectController : MonoBehaviour
{
    public void OnButtonStage(int sceneNo)
    {
        if (sceneNo > PlayerPrefs.GetInt("UnlockSceneNo", 1))
        {
            SoundManager.Play(SoundManager.SEClip.NG);
            return;
        }

        PlayData.NowSceneNo = sceneNo;
        FadeManager.Instance.LoadScene("DestScene0", "DestScene" + sceneNo, 0.2f);
    }
}
