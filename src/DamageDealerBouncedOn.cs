/*
 * Enemy defeated on contact with a MonsterRunner: it plays the base sound and scatters random item
 * drops that later home in on the runner. It then records the kill, as a boss when IsBoss is set,
 * spawns a pooled destroyed effect and hides the enemy. Unlike DamageDealer, it always hides
 * itself and calls DestroyedEnemy instead of TakeDamage.
 */
using UnityEngine;

public class DamageDealerBouncedOn : SoundFxOnTrigger
{
    public float DestroyedEffectDuration = 2.0f;
    public ItemDrop.ItemDropContainer[] AvailableDrops;
    public float ItemFlyAwayTime = 0.5f;
    public float ItemTravelSpeed = 60f;
    public bool IsBoss;
    public GameObject ParentObjectToDestroy;
    public string EnemyDestoyedEffect = "EnemyDestroyedEffect";
    private ObjectPoolManager objectPoolManager;

    /// <summary>
    /// The drops live on a fresh ItemDrops object at this position, so they keep moving after the
    /// enemy is hidden. ItemDrop moves them and removes its own component once all of them are
    /// gone.
    /// </summary>
    private void CreateRandomDrops(GameObject target)
    {
        GameObject newGo = new GameObject("ItemDrops");
        newGo.transform.position = transform.position;
        ItemDrop itemDrop = newGo.AddComponent<ItemDrop>();
        itemDrop.Target = target;
        itemDrop.FlyAwayTime = ItemFlyAwayTime;
        itemDrop.TravelSpeed = ItemTravelSpeed;
        itemDrop.CreateItems(AvailableDrops);
    }

    private void DoDestroyedEffect()
    {
        GameObject destroyedEffect = objectPoolManager.GetGameObject(EnemyDestoyedEffect, transform.position, transform.rotation);
        objectPoolManager.ReturnGameObject(EnemyDestoyedEffect, destroyedEffect, DestroyedEffectDuration);
        if (ParentObjectToDestroy == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            ParentObjectToDestroy.gameObject.SetActive(false);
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
            CreateRandomDrops(col.gameObject);
            lock (runner)
            {
                runner.DestroyedEnemy(IsBoss);
            }
            DoDestroyedEffect();
        }
    }
}
