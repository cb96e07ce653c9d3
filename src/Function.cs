/*
 * Lets other code or events remove the object this component sits on by calling Die.
 */
using UnityEngine;

public class Function : MonoBehaviour
{
    public void Die()
    {
        Destroy(gameObject);
    }
}
