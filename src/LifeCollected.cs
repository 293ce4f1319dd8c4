/*
 * Heart pickup: on contact with a MonsterRunner, it plays the base sound, spawns a pooled
 * EffectName effect and grants the runner a life. It then returns the effect to the pool with
 * EffectDuration and hides itself.
 */
using UnityEngine;

public class LifeCollected : SoundFxOnTrigger, IBlowableObject
{
    public string EffectName = "HeartEffect";
    public float EffectDuration = 3.0f;

    public GameObject ParentObject
    {
        get { return gameObject; }
    }

    private ObjectPoolManager poolManager;

    private void Start()
    {
        poolManager = GameObject.FindWithTag("ObjectPoolManager").GetComponent<ObjectPoolManager>();
    }

    protected override void OnTriggerEnter(Collider col)
    {
        base.OnTriggerEnter(col);
        MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
        if(runner != null)
        {
            GameObject heartEffect = poolManager.GetGameObject(EffectName, transform.position, transform.rotation);
            // The sprite sheet size of each pooled heart effect is set to 5 on all axes every time
            // one is taken, so a reused instance always starts from these values.
            HTSpriteSheet spriteSheet = heartEffect.GetComponent<HTSpriteSheet>();
            spriteSheet.size.x = 5;
            spriteSheet.size.y = 5;
            spriteSheet.size.z = 5;
            lock (runner)
            {
                runner.AddLife();
            }
            poolManager.ReturnGameObject(EffectName,heartEffect, EffectDuration);
            gameObject.SetActive(false);
        }
    }
}
