using UnityEngine;

/// <summary>
/// Shows one tutorial page at a time; the pages (0 to 11) are scene objects set in the inspector.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public GameObject[] tutorialPages;

    // isOnがtrueならそのページだけ表示、falseならそのページを隠す
    public void ShowTutorial(int no, bool isOn)
    {
        if (!isOn)
        {
            tutorialPages[no].SetActive(false);
            return;
        }

        for (int i = 0; i < tutorialPages.Length; i++)
        {
            tutorialPages[i].SetActive(i == no);
        }
    }
}
