/*
 * Counts XP and coins on its own fields when touching objects tagged XP or Coin, adding the
 * object's Collectible value and then destroying it.
 */
using UnityEngine;

public class PlayerCollect : MonoBehaviour
{
    public int xp;
    public int coins;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("XP"))
        {
            CollectXP(collision.gameObject);
        }
        else if (collision.CompareTag("Coin"))
        {
            CollectCoin(collision.gameObject);
        }
    }

    void CollectXP(GameObject xpObject)
    {
        // The tagged object needs a Collectible component, or this read throws a null reference.
        int xpValue = xpObject.GetComponent<Collectible>().value;
        xp += xpValue;
        Debug.Log("Collected XP: " + xp);
        Destroy(xpObject);
    }

    void CollectCoin(GameObject coinObject)
    {
        int coinValue = coinObject.GetComponent<Collectible>().value;
        coins += coinValue;
        Debug.Log("Collected Coins: " + coins);
        Destroy(coinObject);
    }
}
