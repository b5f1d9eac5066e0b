using UnityEngine;

/// <summary>
/// A gun on the Player or on a watchtower. Under manual control it fires at the player's aim point
/// (the object tagged Target) while the left button is held, once every reload seconds of scaled time.
/// </summary>
public class CannonController : MonoBehaviour {
    public bool manualControll;
    public float damage = 1f;
    public float reload = 0.25f;
    public float radius = 1f;
    private float reloadTime;

    // Readies the cannon for a new game; manualControll stays, as MainController keeps its count.
    public void resetCannon()
    {
        reloadTime = 0;
        GetComponent<PlayerLife>().addlife();
    }

    void Update () {
        reloadTime -= Time.deltaTime;
        if (!manualControll || !FindObjectOfType<MainController>().letsFire || reloadTime > 0) return;
        reloadTime = reload;
        Vector3 aim = GameObject.FindGameObjectWithTag("Target").transform.position;
        foreach (Transform unit in FindObjectOfType<SpawnEnemyController>().listenerUnitsPlace.transform)
        {
            PlayerLife enemy = unit.GetComponent<PlayerLife>();
            // Units not yet started (life 0) and units already killed this frame are passed over.
            if (enemy.life > 0 && Vector3.Distance(unit.position, aim) < radius)
            {
                enemy.ShotEnemy(damage);
                if (enemy.life <= 0)
                    GameEventManager.TriggerCoinsSend(enemy.price);
            }
        }
    }
}
