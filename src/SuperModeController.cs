/*
 * Provides a hidden maintenance panel: repeated taps reveal an input field, and OK applies the
 * typed command to PlayerPrefs and hides the panel half a second later.
 */
using matnesis.TeaTime;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SuperModeController : MonoBehaviour
{
    public CanvasGroup inputFieldCanvasGrp;
    public InputField inputField;

    int _renzokuTap;
    
    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {
        
    }

    public void OnSuperModeON()
    {
        _renzokuTap++;

        // The count has no time limit and resets when the panel opens, so every eleventh tap shows
        // the panel.
        if(_renzokuTap >= 11)
        {
            _renzokuTap = 0;
            CanvasGroupToggleONOFF(inputFieldCanvasGrp, true);
        }
    }

    public void OnSuperModeOK()
    {
        var str = inputField.text;

        // Only exact strings act here; anything else falls through to the month-code check and
        // then just closes the panel.
        switch (str)
        {
            case "spalcl":
                PlayerPrefs.SetInt("UnlockSceneNo", 54);
                break;

            case "spnocl":
                PlayerPrefs.DeleteKey("UnlockSceneNo");
                break;

            case "spdlal":
                PlayerPrefs.DeleteAll();
                break;

            default:
                break;
        }

        if (str.Length == 3 && str.StartsWith("pc"))
        {
            // The third letter maps to a month number, from 'a' as 1 through 'l' as 12. It is
            // accepted for the current or the next month, and 12 is also accepted in January, so
            // in March both 'c' and 'd' pass.
            int codeMonth = str[2] - 'a' + 1;
            Debug.Log(codeMonth);

            int nowMonth = System.DateTime.Now.Month;

            if (codeMonth == nowMonth || codeMonth == nowMonth + 1 || (codeMonth == 12 && nowMonth == 1))
            {
                Debug.Log("purchased!");
                PlayerPrefs.SetInt("NoAds", 7);
                PlayerPrefs.SetInt("Infinity", 77);
                PlayerPrefs.Save();
            }
        }

        this.tt().Add(0.5f, () =>
        {
            CanvasGroupToggleONOFF(inputFieldCanvasGrp, false);
        });
    }

    public void OnEraseButton()
    {
        inputField.text = string.Empty;
        inputField.ActivateInputField();
    }

    void CanvasGroupToggleONOFF(CanvasGroup canvasGroup, bool isOn)
    {
        canvasGroup.alpha = isOn ? 1 : 0;
        canvasGroup.interactable = isOn;
        canvasGroup.blocksRaycasts = isOn;
    }
}
