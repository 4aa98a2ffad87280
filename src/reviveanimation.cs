/*
 * Calls Play on the Animator's playable graph so its animation runs again.
 */
using UnityEngine;
using UnityEngine.UI;
public class reviveanimation : MonoBehaviour
{
    public Animator Animationcontrol;

    public void reviveanim()
    {
        Animationcontrol.playableGraph.Play();
    }
}
