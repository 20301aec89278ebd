/*
 * Starts looping menu music at 0.3 volume and finds the "Pepa" character, then starts three speech
 * coroutines on it two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using OBTAVEL;

public class MainMenu : MonoBehaviour
{
    void Start()
    {
        AudioController.PlayMusic("Loop 1 song", 0.3f, true);
        pepa = GameObject.Find("Pepa").GetComponent<PlayerController>();

        StartCoroutine(Process());
    }

    PlayerController pepa;
    IEnumerator Process()
    {
        Debug.Log("Message");
        yield return new WaitForSeconds(2);
        // All three are started in the same frame without waiting on each other.
        StartCoroutine(StaticParams.Say(pepa, new string[] { "hp-1" }, true));
        StartCoroutine(StaticParams.Say(pepa, new string[] { "hp-2", "hp-3", "hp-4" }, true));
        StartCoroutine(StaticParams.Say(pepa, "hp-6", true));
    }
}
