/*
 * When a collider carrying a MonsterRunner enters this trigger, switches ActivateTarget on and
 * DeactivateTarget off, skipping either one if it is unassigned; other colliders are ignored.
 */
using UnityEngine;

public class ActivateOnTriggerEnter : MonoBehaviour
{
    public GameObject ActivateTarget;
    public GameObject DeactivateTarget;

    private void OnTriggerEnter(Collider col)
    {
        MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
        if(runner != null)
        {
            if(ActivateTarget != null)
            {
                ActivateTarget.SetActive(true);
            }
            if(DeactivateTarget != null)
            {
                DeactivateTarget.SetActive(false);
            }
        }
    }
}
