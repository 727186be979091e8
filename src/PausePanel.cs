/*
 * Pause panel component whose Start and Update bodies are empty.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {
    void Start()
    {
   
    }
    void Update()
    {
       
    }
}
