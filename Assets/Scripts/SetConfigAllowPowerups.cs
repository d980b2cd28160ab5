/*
 * On click, stores this button's allowPowerups choice in StartupConfig.
 */
using System;
using UnityEngine;

[Serializable]
public class SetConfigAllowPowerups : MonoBehaviour
{
    public bool allowPowerups;
    public virtual void OnClick() {
        StartupConfig.bAllowPowerups = allowPowerups;
    }
}
