/*
 * Each toggleObstruct call flips whether the obstruction is shown. The first call hides it,
 * because falseflak starts false.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToggleObstruction : MonoBehaviour
{
    public GameObject Obstruction;
    private bool falseflak;

    public void toggleObstruct()
    {
        Obstruction.SetActive(falseflak);
        falseflak = !falseflak;
    }
}
