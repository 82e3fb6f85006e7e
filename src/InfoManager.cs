/*
 * Handles the info panel's buttons: opening and closing the panel's CanvasGroup, starting a review
 * through ReviewCore, opening web links and composing a support email.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using matnesis.TeaTime;

public class InfoManager : MonoBehaviour
{
    public CanvasGroup infoPanel;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnButtonOpen()
    {
        CanvasGroupToggleONOFF(infoPanel, true);
    }

    public void OnButtonClose()
    {
        // Closing waits 0.5 s through a TeaTime queue before the panel is hidden, while opening is
        // immediate.
        this.tt().Add(0.5f, () =>
        {
            CanvasGroupToggleONOFF(infoPanel, false);
        });
    }

    public void OnButtonReview()
    {
        ReviewCore.Execute();
    }

    public void OnButtonTwitter()
    {
        var url = "https://twitter.com/example_studio";
        LinkOpen(url);
    }

    public void OnButtonTEMOsite()
    {
        var url = "http://studio.example/index.html";
        LinkOpen(url);
    }


    public void OnButtonMail()
    {

        string email = "support@studio.example";

        string lb = System.Environment.NewLine;

        string preText;

        if (PlayData.LangMode == LanguageMode.Jp)
        {
            preText = "---------以下の内容はそのままで---------" + lb;
        }
        else
        {
            preText = "--------- Please don't erase below ---------" + lb;
        }

        string subject = "From PoiPoiBrocksBreak";
        string deviceModel = SystemInfo.deviceModel;

        // The body begins with two blank lines for the player's message, followed by a
        // language-specific marker line and the device and OS lines.
        string body = lb + lb + preText + lb;
        body += "Device   : " + deviceModel + lb;
        body += "OS       : " + SystemInfo.operatingSystem + lb;
        body += "Ver      : " + "1.0" + lb;

        // Body and subject are percent-escaped so that spaces, line breaks and non-ASCII text
        // survive inside the mailto URL.
        body = System.Uri.EscapeDataString(body);
        subject = System.Uri.EscapeDataString(subject);

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    public void OnPrivacyLinkButton()
    {
        var url = "http://studio.example/privacy-policy.html";
        LinkOpen(url);
    }

    /// <summary>
    /// Alpha, interaction and raycast blocking are switched together, so the hidden panel does not
    /// catch taps.
    /// </summary>
    private void CanvasGroupToggleONOFF(CanvasGroup canvasGroup, bool isOn)
    {
        canvasGroup.alpha = (isOn) ? 1 : 0;
        canvasGroup.interactable = isOn;
        canvasGroup.blocksRaycasts = isOn;
    }

    private void LinkOpen(string url)
    {
        Application.OpenURL(url);
    }
}
