/*
 * Watches this object's Person each frame and, once it is infected, waits two seconds and then
 * loads scene 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class King : MonoBehaviour {

    void Start() {
        
    }

    void Update() {
        if (GetComponent<Person>().infected) {
            StartCoroutine(Win(2f));
        }
    }

    IEnumerator Win(float time) {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(2);
    }

}
