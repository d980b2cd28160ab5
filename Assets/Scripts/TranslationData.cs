/*
 * Holds four Vector3 offsets, created on construction, along with a target and a team.
 */
using System;
using UnityEngine;

[Serializable]
public class TranslationData
{
    public Vector3[] offsets;
    public TransformInterpJS target;
    public teamName team;
    public TranslationData()
    {
        offsets = new Vector3[4];
    }
}
