/*
 * Waits 0.75 seconds after start, then loads the title scene directly through SceneManager,
 * without a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingDirector : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitAndNewScene(0.75f));
    }

    private IEnumerator WaitAndNewScene(float second)
    {

        yield return new WaitForSeconds(second);
        SceneManager.LoadScene("_TitleScene");
    }



}
