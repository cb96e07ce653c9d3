/*
 * Randomly fills a set of coin slots each time SetCoin runs. Each slot independently rolls 0..999:
 * below 5 (0.5%) it becomes a 10-value coin, below 50 (a further 4.5%) a 1-value coin, and
 * otherwise it is hidden.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public GameObject[] Coins;

    public Sprite Coin1;
    public Sprite Coin10;
    public void SetCoin()
    {
        foreach (GameObject go in Coins)
        {
            // Integer Random.Range excludes the upper bound, so i runs from 0 to 999.
            int i = Random.Range(0, 1000);

            if (i < 5)
            {
                go.SetActive(true);
                go.transform.Find("Coin_img").GetComponent<SpriteRenderer>().sprite = Coin10;
                go.GetComponent<Animator>().Play("Coin_idle");
                // Ball reads the tag on contact; the larger radius gives the rarer coin a bigger
                // pickup area.
                go.GetComponent<SphereCollider>().radius = 0.7f;
                go.tag = "Coin10";
            }
            else if (i < 50)
            {
                go.SetActive(true);
                go.transform.Find("Coin_img").GetComponent<SpriteRenderer>().sprite = Coin1;
                go.GetComponent<Animator>().Play("Coin_idle");
                go.GetComponent<SphereCollider>().radius = 0.5f;
                go.tag = "Coin";
            }
            else
                go.SetActive(false);
        }
    }
}
