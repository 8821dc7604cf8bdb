/*
 * Animates a searching message on this object's Text. A coroutine started in Start appends one to
 * five dots, changing every half second while the object stays active in the hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityPersianPatcher;

public class Dots : MonoBehaviour
{
    public Text TeleName;

    private void Start()
    {
        StartCoroutine(ShowDots());
    }

    void Update()
    {
    }

    public IEnumerator ShowDots()
    {
        int Counter = 0;
        while (gameObject.activeInHierarchy)
        {
            // Reset happens before the increment, so Counter runs 1..5 and then repeats.
            if (Counter > 4)
            {
                Counter = 0;
            }
            string Dot = string.Empty;
            Counter++;
            for (var i = 1; i <= Counter; i++)
            {
                Dot += ".";
            }
            GetComponent<Text>().text = PersianCharacterPatcher.Patch("در حال جستجوی تصوير هدف" + Dot);
            yield return new WaitForSeconds(0.5f);
        }
    }

}
