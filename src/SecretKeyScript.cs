/*
 * When a Player-tagged collider enters this trigger outside practice, this sets
 * DashPlayer.secretKeyBool and destroys spriteGO.
 */
using UnityEngine;

public class SecretKeyScript : MonoBehaviour {

    public GameObject spriteGO;
    void OnTriggerEnter2D( Collider2D c){
        if(c.tag == "Player" && !DashPlayer.inPractice)
        {
            DashPlayer.secretKeyBool = true;
            Destroy(spriteGO);
        }
    }
}
