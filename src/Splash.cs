/*
 * Fades the logo's CanvasGroup alpha up by 0.01 every 0.02 seconds via Invoke, then back down the
 * same way, then loads the Loader scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {
    public GameObject logo;
    // Use this for initialization
    void Start () {
        FadeIn();
    }

    void FadeIn()
    {
        // About 100 steps each way, so each fade takes roughly two seconds.
        logo.GetComponent<CanvasGroup>().alpha += 0.01f;
        if (logo.GetComponent<CanvasGroup>().alpha < 1)
        {
            Invoke("FadeIn", .02f);
        }
        else
        {
            FadeOut();
        }
    }

    void FadeOut()
    {
        logo.GetComponent<CanvasGroup>().alpha -= 0.01f;
        if (logo.GetComponent<CanvasGroup>().alpha > 0)
        {
            Invoke("FadeOut", .02f);
        }
        else
        {
            SceneManager.LoadScene("Loader");
        }
    }
}
