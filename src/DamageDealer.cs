/*
 * Hazard that hurts the runner on contact: the base class plays its sound and the runner takes
 * damage, as boss damage when IsBoss is set. If DestroyAfterTrigger is set, a pooled destroyed
 * effect is spawned and the hazard is hidden. The pool manager is looked up by tag in Start, so a
 * tagged ObjectPoolManager must exist in the scene.
 */
using UnityEngine;

public class DamageDealer : SoundFxOnTrigger, IBlowableObject
{
    public bool IsBoss;
    public GameObject ParentObjectToDestroy;
    public float DestroyedEffectDuration = 2.0f;
    public bool DestroyAfterTrigger = true;
    public string EnemyDestoyedEffect = "EnemyDestroyedEffect";
    private ObjectPoolManager objectPoolManager;

    public GameObject ParentObject
    {
        get { return ParentObjectToDestroy; }
    }



    private void DoDestroyedEffect(){
        if (DestroyAfterTrigger)
        {
            GameObject destroyedEffect = objectPoolManager.GetGameObject(EnemyDestoyedEffect, transform.position, transform.rotation);
            objectPoolManager.ReturnGameObject(EnemyDestoyedEffect, destroyedEffect, DestroyedEffectDuration);
            // Hides ParentObjectToDestroy when it is set, so the whole enemy disappears; otherwise
            // only this object is hidden.
            if (ParentObjectToDestroy == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                ParentObjectToDestroy.gameObject.SetActive(false);
            }
        }
    }

    private void Start()
    {
        objectPoolManager = GameObject.FindWithTag("ObjectPoolManager").GetComponent<ObjectPoolManager>();
    }

    protected override void OnTriggerEnter(Collider col)
    {
        base.OnTriggerEnter(col);
        MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
        if(runner != null)
        {
            lock (runner)
            {
                runner.TakeDamage(IsBoss);
            }
            DoDestroyedEffect();
        }
    }
}
