/*
 * Clears the power-up's tag to Untagged when the player enters its trigger, until ResetTag
 * restores the tag stored in originalTag.
 */
using UnityEngine;

public class UseOncePowerUp : MonoBehaviour
{
    public BoxCollider2D collider2;
    public string originalTag;

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Player"))
        {
            transform.gameObject.tag = "Untagged";
        }
    }

    public void ResetTag()
    {
        transform.gameObject.tag = originalTag;
    }
}
