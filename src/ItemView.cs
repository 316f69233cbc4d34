/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


public class ItemView : MonoBehaviour
{
    void Start()
    {
      
    }

    void Update()
    {
      
    }


    
}
