/*
 * Holds the scene names that SceneLoading offers in its drop-downs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneLoadingList : MonoBehaviour
{
    public List<string> sceneList = new List<string>();
    void Start()
    {

    }

}
