/*
 * Serializable data for one team: name, state, bases, objects enabled when active, colours and
 * material.
 */
using UnityEngine;

[System.Serializable]
public class playerObj_container
{
	 public teamName plName;
	 public teamState plState;
	 public GameObject[] bases;
	 public GameObject[] enableOnActive;
	 public float initialTeamRotation;
	 public Color plColor;
	 public Color plColorFlash;
	 public int finishedAt;
	 public Material teamMaterial;
}
