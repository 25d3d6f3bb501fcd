/*
 * Removes a particle effect once it has finished. Each time the object is enabled, a coroutine
 * checks every half second whether the ParticleSystem on it, children included, is still alive.
 * When it is not, the object is deactivated or destroyed, depending on OnlyDeactivate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MKPaticleAutoDestruct : MonoBehaviour
{
    public bool OnlyDeactivate;

    private void OnEnable()
    {
        // Deactivating the object stops its coroutines, so each enable starts a new check.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        var ps = GetComponent<ParticleSystem>();
        // With no ParticleSystem on the object the loop never runs and the object stays.
        while(ps!=null)
        {
            yield return new WaitForSeconds(0.5f);
            if(!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject);
                }
                break;
            }
        }
    }
}
