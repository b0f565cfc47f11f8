/*
 * Plays stepped background music. compas holds groups of clips, and a coroutine started 0.3 s
 * after enabling plays the current group's clips one after another, looping within the group.
 * DarPaso, called after each move attempt, checks the remaining steps against thresholds chosen by
 * maxSteps and moves compasActual to a later group, so the music changes as steps run out.
 * SonidoMuerto stops the loop for the death clip, and OnDisable resets to the first group and the
 * starting clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundMovement : MonoBehaviour
{

    /// <summary>
    /// Index into compas of the group now playing; it must stay below compas.Length, since the
    /// coroutine indexes with it directly.
    /// </summary>
    public int compasActual;
    public Compases[] compas;

    [System.Serializable]
    public class Compases
    {
        public AudioClip[] compases;
    }

    [SerializeField]
    private PlayerScript ps;

    public AudioClip sonidoMuerte;
    public AudioClip sonidoInicial;

    public AudioSource audio;

    /// <summary>
    /// The group the coroutine last started, compared with compasActual to notice a change.
    /// </summary>
    private int bloqueActual;

    void OnEnable()
    {
        Invoke("EmpezarCorrutinaCambioCompases", .3f);
    }

    void EmpezarCorrutinaCambioCompases()
    {
        StartCoroutine(ReproductorCompases());
    }

    public void DarPaso()
    {
        EstablecerNuevoCompas();
    }

    /// <summary>
    /// Runs after SetCurrentTile has charged the step, so the count is what remains after the move.
    /// Advancing depends only on that count, so repeated calls at the same count advance again.
    /// </summary>
    public void EstablecerNuevoCompas()
    {
        switch (ps.maxSteps)
        {
            // With maxSteps 9, counting down from group 0 gives group 1 at 7 steps, 3 at 5 and 4
            // at 2, skipping group 2.
            case 9:
                {
                    if(ps.currentStepsAvailable == 7)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 5)
                    {
                        compasActual = 3;
                    }
                    else if (ps.currentStepsAvailable == 2)
                    {
                        compasActual++;
                    }
                    break;
                }
            // From 16 steps the group goes to 1 at 11 and 2 at 7, then jumps to 4 at 4 and 6 at 2.
            case 15:
            case 16:
                {
                    if (ps.currentStepsAvailable == 11)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 7)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 4)
                    {
                        compasActual = 4;
                    }
                    else if (ps.currentStepsAvailable == 2)
                    {
                        compasActual = 6;
                    }
                    break;
                }
            // Thresholds every 3 steps from 18 down to 3 give six advances, ending at group 6.
            case 21:
            case 22:
            case 23:
                {
                    if (ps.currentStepsAvailable == 18)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 15)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 12)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 9)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 6)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 3)
                    {
                        compasActual++;
                    }
                    break;
                }
            // Every 4 steps from 23 down to 3, again six advances.
            case 27:
            case 28:
            case 29:
            case 30:
                {
                    if (ps.currentStepsAvailable == 23)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 19)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 15)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 11)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 7)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 3)
                    {
                        compasActual++;
                    }
                    break;
                }
                 // Every 5 steps from 28 down to 3, six advances.
                 case 33:
            case 34:
            case 35:
            case 36:
                {
                    if (ps.currentStepsAvailable == 28)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 23)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 18)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 13)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 8)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 3)
                    {
                        compasActual++;
                    }
                    break;
                }
            // Same thresholds as the 21 to 23 case; with maxSteps 8 only 6 and 3 are reached,
            // giving groups 1 and 2.
            default:
                {
                    if (ps.currentStepsAvailable == 18)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 15)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 12)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 9)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 6)
                    {
                        compasActual++;
                    }
                    else if (ps.currentStepsAvailable == 3)
                    {
                        compasActual++;
                    }
                    break;
                }
        }
    }

    IEnumerator ReproductorCompases()
    {
        // comp is the index of the last clip queued within the current group, -1 before the first.
        int comp = -1;
        while (true)
        {
            // Waits for the current clip to end before queuing the next, so a group change takes
            // effect at a clip boundary.
            yield return new WaitWhile(() => audio.isPlaying);
            if (bloqueActual != compasActual)
            {
                bloqueActual = compasActual;
                // Resetting to -1 makes the next step play clip 0 of the new group.
                comp = -1;
            }
            // With three clips comp runs 0, 1, 2, then wraps to 0.
            if (comp < compas[compasActual].compases.Length - 1)
            {
                comp++;
            }
            else
            {
                comp = 0;
            }
            audio.clip = compas[compasActual].compases[comp];
            audio.Play();
        }

    }

    public void SonidoMuerto()
    {
        // Stopping the music loop first keeps it from queuing another clip once the death clip
        // ends.
        StopAllCoroutines();
        audio.clip = sonidoMuerte;
        audio.Play();
    }

    void OnDisable()
    {
        // Back to the first group for the next enable; the starting clip is set here but not
        // played.
        compasActual = 0;
        audio.clip = sonidoInicial;
    }
}
