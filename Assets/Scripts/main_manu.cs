/*
 * An empty serializable MonoBehaviour that declares no fields or methods.
 */
using System;
using UnityEngine;

[Serializable]
public class main_manu : MonoBehaviour
{
}
