/*
 * Sets up a scene when it opens: it picks voice clips by UI_Controller.language, places the player
 * for AR and VR, fades the screen in, and may start the guided tour. Clips go to SoundPoint and
 * VirtualTourPoint components by array position, and the child at index 0 holds both the
 * PlayerMenuController and the AudioSource used here. The language set and the mode flags are read
 * once, at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreprationScene : MonoBehaviour
{
    public GameObject Player;
    public GameObject FadePanel;
    public GameObject Analoge;
    public GameObject StartFadePanel;
    public GameObject[] soundCollider;
    public AudioClip[] persianLanguage;
    public AudioClip[] englishLanguage;
    public AudioClip[] arabicLanguage;
    public AudioClip[] chehelsotoonNames;
    public GameObject[] virtualTourObj;
    public AudioClip[] virtualTourPersianLanguage;
    public AudioClip[] virtualTourEnglishLanguage;
    public AudioClip[] virtualTourArabicLanguage;
    
    /// <summary>
    /// Start runs as a coroutine, so the fade and the tour delay run across frames without
    /// blocking.
    /// </summary>
    IEnumerator Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        if (UI_Controller.language == "PERSIAN")
        {
            // In this scene only, a name clip plays. Index 0, 1 and 2 of chehelsotoonNames are
            // used for Persian, English and Arabic.
            if (UI_Controller.SceneName == "esfesf40sotoon009")
            {
                transform.GetChild(0).GetComponent<AudioSource>().clip = chehelsotoonNames[0];
                transform.GetChild(0).GetComponent<AudioSource>().Play();
            }

            // Clips are matched to objects by index, so each language array must be at least as
            // long as soundCollider, or the loop throws. If the language is none of the three
            // strings, no clips are assigned.
            for (int i = 0; i < soundCollider.Length; i++)
            {
                soundCollider[i].GetComponent<SoundPoint>().Sound = persianLanguage[i];
            }

            for (int i = 0; i < virtualTourObj.Length; i++)
            {
                virtualTourObj[i].GetComponent<VirtualTourPoint>().Sound = virtualTourPersianLanguage[i];
            }
        }
        else if (UI_Controller.language == "ENGLISH")
        {
            if (UI_Controller.SceneName == "esfesf40sotoon009")
            {
                transform.GetChild(0).GetComponent<AudioSource>().clip = chehelsotoonNames[1];
                transform.GetChild(0).GetComponent<AudioSource>().Play();
            }

            for (int i = 0; i < soundCollider.Length; i++)
            {
                soundCollider[i].GetComponent<SoundPoint>().Sound = englishLanguage[i];
            }

            for (int i = 0; i < virtualTourObj.Length; i++)
            {
                virtualTourObj[i].GetComponent<VirtualTourPoint>().Sound = virtualTourEnglishLanguage[i];
            }
        }
        else if (UI_Controller.language == "ARABIC")
        {
            if (UI_Controller.SceneName == "esfesf40sotoon009")
            {
                transform.GetChild(0).GetComponent<AudioSource>().clip = chehelsotoonNames[2];
                transform.GetChild(0).GetComponent<AudioSource>().Play();
            }

            for (int i = 0; i < soundCollider.Length; i++)
            {
                soundCollider[i].GetComponent<SoundPoint>().Sound = arabicLanguage[i];
            }

            for (int i = 0; i < virtualTourObj.Length; i++)
            {
                virtualTourObj[i].GetComponent<VirtualTourPoint>().Sound = virtualTourArabicLanguage[i];
            }
        }

        // Both AR and VR positions are set before the mode check, so either mode has a position
        // ready.
        transform.GetChild(0).GetComponent<PlayerMenuController>().SetARPos();
        transform.GetChild(0).GetComponent<PlayerMenuController>().SetVrPos();

        if (!UI_Controller.VR_AR_Mode)
        {
            transform.GetChild(0).GetComponent<PlayerMenuController>().StartAR();
        }

        // The panel's colour is set to black, and its alpha drops by 0.01 per step of at least
        // 0.01 s. Starting from 1, that is 100 steps, so the fade takes a second or more.
        float alpha = FadePanel.GetComponent<Image>().color.a;
        while (alpha > 0)
        {
            FadePanel.GetComponent<Image>().color = new Color(0, 0, 0, alpha);
            yield return new WaitForSeconds(.01f);
            alpha -= .01f;
        }

        // Movement and the analog control are turned on only after the fade, and only in VR mode.
        if (UI_Controller.VR_AR_Mode)
        {
            Player.GetComponent<MSPFps>().enabled = true;
            Analoge.SetActive(true);
        }

        for (int i = 0; i < StartFadePanel.transform.childCount; i++)
        {
            StartFadePanel.transform.GetChild(i).gameObject.SetActive(false);
        }


        // In animation mode, the tour starts one second after the fade ends.
        if (UI_Controller.AnimMode)
        {
            yield return new WaitForSeconds(1);
            transform.GetChild(0).GetComponent<PlayerMenuController>().StartVirtualTour();
        }
    }
}
