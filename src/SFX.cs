/*
 * Plays sound effects from an indexed clip list through this object's single AudioSource, unless
 * silence is toggled on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SFX : MonoBehaviour {
    public List<AudioClip>SFXList=new List<AudioClip>();
    public bool silence;

    /// <summary>
    /// Each call overwrites the source's volume and clip, cutting off any clip still playing; index
    /// must lie within SFXList.
    /// </summary>
    public void PlayClip(int index, float vol)
    {
        if (silence == false)
        {
            GetComponent<AudioSource>().volume = vol;
            GetComponent<AudioSource>().clip = SFXList[index];
            GetComponent<AudioSource>().Play();
        }
    }

    public void ToggleOnOff()
    {
        silence = !silence;
    }
}
