/*
 * Switches between two trophy visuals: the top-view object when shown as an icon, the default one
 * otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class TrophyObject : MonoBehaviour
{
	public GameObject defaultTrophy;
	
	public GameObject topViewTrophy;
	
	public virtual void ShowTrophyIcon(bool bIsIcon)
	{
		this.defaultTrophy.SetActive(!bIsIcon);
		this.topViewTrophy.SetActive(bIsIcon);
	}
	
	public virtual void Main()
	{
	}
}
