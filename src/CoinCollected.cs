/*
 * Coin pickup: when a collider with a MonsterRunner enters, it plays the base trigger sound,
 * spawns a pooled EffectName effect at the coin and credits the runner a coin. It then passes the
 * effect back to the pool with EffectDuration and hides the coin.
 */
using UnityEngine;

public class CoinCollected : SoundFxOnTrigger, IBlowableObject
{
    public float EffectDuration = 3.0f;
    public string EffectName = "CoinEffect";
    private ObjectPoolManager poolManager;

    public GameObject ParentObject
    {
        get { return gameObject; }
    }

    private void Start()
    {
        poolManager = GameObject.FindWithTag("ObjectPoolManager").GetComponent<ObjectPoolManager>();
    }

    protected override void OnTriggerEnter(Collider col)
    {
        base.OnTriggerEnter(col);
        MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
        if (runner != null)
        {
            GameObject coinEffect = poolManager.GetGameObject(EffectName, transform.position, transform.rotation);
            lock (runner)
            {
                runner.AddCoin();
            }
            poolManager.ReturnGameObject(EffectName, coinEffect, EffectDuration);
            gameObject.SetActive(false);
        }
    }
}
