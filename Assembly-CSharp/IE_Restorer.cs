/*
 * A pickup that restores mana or power. While the player is inside its trigger, a prompt faces the
 * camera. Pressing E adds f_RestoreAmount to the chosen manager, optionally releases a particle,
 * and then either dissolves the material or just waits. Either way, go_DestroyObject is destroyed
 * after f_DestroyTime. b_CanCheck is set by the trigger callbacks and gates the key check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IE_Restorer : MonoBehaviour
{
    public enum RestoreType
    {
        Mana,
        Power
    }

    Transform t_Camera;
    bool b_CanCheck;

    public float f_NecessaryAngle;
    public GameObject go_UI;

    public Transform t_AngleObject;

    public bool b_CastParticle;
    public GameObject go_Particle;

    public bool b_Dissolve;
    public Material mat_Dissolve;
    public Renderer rend;
    public GameObject go_DestroyObject;
    public float f_DestroyTime;
    public float f_DissolveSpeed;

    public float f_RestoreAmount;

    public RestoreType _Type;

    void Start()
    {
        // The camera comes from the level manager singleton, so that manager must exist by Start.
        t_Camera = IE_LevelManager.instance.t_Camera;
    }

    void OnTriggerExit(Collider c)
    {
        if(c.CompareTag("Player"))
        {
            go_UI.SetActive(false);
            b_CanCheck = false;
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if(c.CompareTag("Player"))
        {
            go_UI.SetActive(true);
            b_CanCheck = true;
        }
    }

    void Update()
    {
        if(b_CanCheck)
        {
            go_UI.transform.LookAt(t_Camera);

            if (Input.GetKeyDown(KeyCode.E))
            {
                // Cleared right away so that holding or repeating E in this stay does not restore
                // twice.
                b_CanCheck = false;
                go_UI.SetActive(false);

                switch (_Type)
                {
                    case RestoreType.Mana:
                        // The amount is added as-is, with no upper limit applied here.
                        IE_ManaManager.instance.f_CurrentMana += f_RestoreAmount;
                        break;
                    case RestoreType.Power:
                        IE_PowerManager.instance.f_CurrentPower += f_RestoreAmount;
                        break;
                }

                if (b_CastParticle)
                {
                    go_Particle.SetActive(true);
                    // Unparented so that the particle survives when go_DestroyObject is destroyed.
                    go_Particle.transform.parent = null;
                }

                if (b_Dissolve)
                {
                    // Copies the material so that the dissolve changes only this renderer, not the
                    // shared asset.
                    mat_Dissolve = new Material(mat_Dissolve);
                    rend.material = mat_Dissolve;
                    StartCoroutine(Dissolve());
                }
                else
                {
                    StartCoroutine(IEDestroy());
                }
            }
        }
    }

    IEnumerator Dissolve()
    {
        float i = 0.0f;

        float rate = f_DissolveSpeed;
        float currentDissolve = mat_Dissolve.GetFloat("_Amount");
        // Lerps from the material's original _Amount to 1, e.g. a speed of 0.5 takes 2s.
        float refFloat = mat_Dissolve.GetFloat("_Amount");

        mat_Dissolve.SetFloat("_Amount", 0.0f);

        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            refFloat = Mathf.Lerp(currentDissolve, 1.0f, i);
            mat_Dissolve.SetFloat("_Amount", refFloat);
            yield return null;
        }

        StartCoroutine(IEDestroy());

    }


    IEnumerator IEDestroy()
    {
        yield return new WaitForSeconds(f_DestroyTime);
        Destroy(go_DestroyObject);
    }
    
}
