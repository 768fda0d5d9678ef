/*
 * Holds one disease's data as plain serializable fields: severity, affected skills, time scale,
 * cure progress and a starting age.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Disease {
    public string name;
    public float severity;
    public bool skillOrStat;
    public List<string> skills=new List<string>();
    public int timeScale;
    public bool cure;
    public int cureAmount;
    public int currentCureAmount;
    public int ageStart;
}
