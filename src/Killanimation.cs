/*
 * Stops the Animator's playable graph when Killanim is called.
 */
using UnityEngine;

public class Killanimation : MonoBehaviour
{
    public Animator Animationcontrol;
    public void Killanim()
    {
        Animationcontrol.playableGraph.Stop();
    }
}
